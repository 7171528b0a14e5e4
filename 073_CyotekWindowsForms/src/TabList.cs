using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A list of pages with one page shown at a time; the pages are the <see cref="TabListPage"/>
  /// controls added to it.
  /// </summary>
  public class TabList : TabControl
  {
    #region Events

    public new event EventHandler<TabListCancelEventArgs> Selecting;

    #endregion

    #region Properties

    public int TabListPageCount => this.TabPages.Count;

    public IList<TabListPage> TabListPages => this.TabPages.OfType<TabListPage>().ToList();

    #endregion

    #region Methods

    protected override void OnSelecting(TabControlCancelEventArgs e)
    {
      TabListCancelEventArgs args;

      base.OnSelecting(e);

      args = new TabListCancelEventArgs(e.TabPage as TabListPage, e.TabPageIndex);
      this.Selecting?.Invoke(this, args);
      e.Cancel = args.Cancel;
    }

    #endregion
  }

  /// <summary>
  /// A page of a <see cref="TabList"/>; its Text is the caption in the list.
  /// </summary>
  public class TabListPage : TabPage
  {
  }

  /// <summary>
  /// Data of the <see cref="TabList.Selecting"/> event: the page about to be shown.
  /// </summary>
  public class TabListCancelEventArgs : System.ComponentModel.CancelEventArgs
  {
    #region Constructors

    public TabListCancelEventArgs(TabListPage page, int pageIndex)
    {
      this.TabPage = page;
      this.TabPageIndex = pageIndex;
    }

    #endregion

    #region Properties

    public TabListPage TabPage { get; }

    public int TabPageIndex { get; }

    #endregion
  }
}
