using System.Windows.Forms.Design;

namespace Cyotek.Web.Crawler.Ui.Design
{
  /// <summary>Designer that snaps a control to the text baseline of its neighbours.</summary>
  internal class BaselineSnapControlDesigner : ControlDesigner
  {
  }
}
