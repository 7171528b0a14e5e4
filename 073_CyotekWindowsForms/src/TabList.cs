using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A list of pages with one page shown at a time; the pages are the <see cref="TabListPage"/>
  /// controls added to it.
  /// </summary>
  public class TabList : TabControl
  {
  }

  /// <summary>
  /// A page of a <see cref="TabList"/>; its Text is the caption in the list.
  /// </summary>
  public class TabListPage : TabPage
  {
  }
}
