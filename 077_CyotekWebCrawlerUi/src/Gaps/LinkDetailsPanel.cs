/*
 * Splits the panel into top and bottom link lists and fills both from one LinkInfo: pages linking
 * to it above, the links it leads to below.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Shows the pages linking to a link (top) and the links it leads to (bottom).
  /// </summary>
  public class LinkDetailsPanel : UserControl
  {
    #region Fields

    private readonly LinksListView _incoming;

    private readonly LinksListView _outgoing;

    #endregion

    #region Constructors

    public LinkDetailsPanel()
    {
      SplitContainer split;

      split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
      _incoming = new LinksListView { Dock = DockStyle.Fill };
      _outgoing = new LinksListView { Dock = DockStyle.Fill };
      split.Panel1.Controls.Add(_incoming);
      split.Panel2.Controls.Add(_outgoing);
      this.Controls.Add(split);
    }

    #endregion

    #region Properties

    public Uri BaseUri { get; set; }

    public Uri LinkUri { get; set; }

    #endregion

    #region Methods

    public void DisplayLink(LinkInfo link)
    {
      // Only LinkUri changes here; BaseUri is left as the caller set it, and both lists are
      // rebound on every call.
      this.LinkUri = link.Uri;
      _incoming.Bind(link.GetIncomingLinks());
      _outgoing.Bind(link.GetOutgoingLinks());
    }

    #endregion
  }
}
