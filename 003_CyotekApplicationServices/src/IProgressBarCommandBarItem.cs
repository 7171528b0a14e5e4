/*
 * A sizable command bar item that shows an int value within a minimum-to-maximum range.
 */
namespace Cyotek.ApplicationServices
{
  public interface IProgressBarCommandBarItem : ISizableCommandBarItem
  {
    #region  Properties

    int Maximum { get; set; }

    int Minimum { get; set; }

    int Value { get; set; }
    #endregion
  }
}
