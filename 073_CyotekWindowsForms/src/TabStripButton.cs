using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A tab of a tab strip: a checkable tool strip button.
  /// </summary>
  public class TabStripButton : ToolStripButton
  {
    #region Constructors

    public TabStripButton()
    {
      this.CheckOnClick = true;
    }

    #endregion Constructors
  }
}
