/*
 * Holds the text and direction that FindReplaceAdapter.Find uses.
 */
namespace Cyotek.Windows.Forms.Editors
{
  public class FindReplaceOptions
  {
    #region Properties

    public bool SearchDown { get; set; }

    public string SearchText { get; set; }

    #endregion
  }
}
