/*
 * Menu strip whose constructor passes itself to ToolStrip.SetImageScale.
 */
namespace Cyotek.Windows.Forms
{
  #region Using Directives

  using System.Windows.Forms;

  #endregion

  public class MenuStrip : System.Windows.Forms.MenuStrip
  {
    public MenuStrip()
    {
      ToolStrip.SetImageScale(this);
    }
  }
}
