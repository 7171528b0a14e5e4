/*
 * A sizable, focusable text entry on a command bar, with cue text and a read-only switch.
 */
namespace Cyotek.ApplicationServices
{
  public interface IEditableCommandBarItem : ISizableCommandBarItem, IFocusableCommandBarItem
  {
    #region  Properties

    string CueText { get; set; }

    bool ReadOnly { get; set; }
    #endregion
  }
}
