/*
 * A focusable range item with a tick frequency and a tick style held as an int.
 */
namespace Cyotek.ApplicationServices
{
  public interface ITrackBarCommandBarItem : IProgressBarCommandBarItem, IFocusableCommandBarItem
  {
    #region  Properties

    int TickFrequency { get; set; }

    int TickStyle { get; set; }
    #endregion
  }
}
