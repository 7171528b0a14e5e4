/*
 * Adds width, height and a Spring switch to a command bar item.
 */
namespace Cyotek.ApplicationServices
{
  public interface ISizableCommandBarItem : ICommandBarItem
  {
    #region  Properties

    int Height { get; set; }

    bool Spring { get; set; }

    int Width { get; set; }
    #endregion
  }
}
