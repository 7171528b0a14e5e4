/*
 * Shows a crawled link's details in a tabbed dialog and fills each tab only the first time it is
 * selected. OnShown formats the caption and loads the first tab by calling the Selected handler
 * directly. The _linksLoaded flags, indexed by tab position, are shared by the Selected handler
 * and the OK handler. The OK handler writes the edited title and description back to the link only
 * if the Document tab was loaded. The other buttons hand the URL, the redirect target, the local
 * file or its folder to helper methods.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.ExceptionHandler;
using Cyotek.Net.Http;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Windows.Forms;

#endregion


namespace Cyotek.Web.Crawler.Ui
{
  public partial class LinkInfoPropertiesDialog : Dialog
  {
    #region Fields

    private readonly LinkInfo _link;

    /// <summary>
    /// One flag per tab position, set when that tab is first filled. The array is sized TabCount +
    /// 1, so any index up to TabCount stays inside it.
    /// </summary>
    private readonly bool[] _linksLoaded;

    #endregion

    #region Constructors

    public LinkInfoPropertiesDialog()
    {
      this.InitializeComponent();

      // This must follow InitializeComponent, because TabCount is read from the designed tab
      // control.
      _linksLoaded = new bool[_tabControl.TabCount + 1];
    }

    public LinkInfoPropertiesDialog(LinkInfo link)
      : this()
    {
      if (link == null)
      {
        throw new ArgumentNullException(nameof(link));
      }

      _link = link;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public LinkInfo Link => _link;

    #endregion

    #region Methods

    protected override void OnShown(EventArgs e)
    {
      if (!this.Modal)
      {
        this.FormBorderStyle = FormBorderStyle.Sizable;
        this.MaximizeBox = true;
      }

      // A dialog built with the parameterless constructor has no link, and nothing is loaded.
      if (_link != null)
      {
        // Fills the "{0} Properties" caption. A PathAndQuery containing a slash, such as
        // /docs/page.html, gives "/docs/page.html Properties". Otherwise the whole URI is used.
        this.Text = string.Format(this.Text, _link.Uri.PathAndQuery.Split('/').Length > 1 ? _link.Uri.PathAndQuery : _link.Uri.ToString());

        // Index 0 matches the Properties tab's position.
        _tabControl_Selected(_tabControl, new TabControlEventArgs(_tabProperties, 0, TabControlAction.Selected));
      }

      base.OnShown(e);
    }

    private void _closeButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void _copySelectionToolButton_Click(object sender, EventArgs e)
    {
      _responseHeaders.CopySelectionToClipboard();
    }

    private void _editSourceToolButton_Click(object sender, EventArgs e)
    {
      WebCrawlerUiHelpers.EditFile(_link);
    }

    private void _exportButton_Click(object sender, EventArgs e)
    {
      _responseHeaders.Export();
    }

    private void _responseHeaders_ItemActivate(object sender, EventArgs e)
    {
      InformationDialog.ShowDialog("Header Details", "Selected Header", _responseHeaders.GetSelectionAsText());
    }

    private void _responseHeaders_RequestReload(object sender, EventArgs e)
    {
      this.PopulateHeaders();
    }

    /// <summary>
    /// Appends one row per header, with a null value shown as empty text. Callers must clear the
    /// list first, or repeated calls duplicate rows.
    /// </summary>
    private void AddHeaders(ListViewGroup group, HttpHeader[] headers)
    {
      for (int i = 0; i < headers.Length; i++)
      {
        var header1 = headers[i];
        ListViewItem item;

        item = new ListViewItem
        {
          Text = header1.Name
        };

        item.SubItems.Add(header1.Value ?? string.Empty);

        item.Group = group;

        _responseHeaders.Items.Add(item);
      }
    }

    private void PopulateHeaders()
    {
      _responseHeaders.BeginUpdate();
      // Clearing first keeps a reload from duplicating rows. The groups are found by the Name
      // values set in the designer.
      _responseHeaders.Items.Clear();

      if (_link.HasResponseHeaders)
      {
        this.AddHeaders(_responseHeaders.Groups["responseHeadersGroup"], _link.GetResponseHeaders());
      }

      if (_link.HasRequestHeaders)
      {
        this.AddHeaders(_responseHeaders.Groups["requestHeadersGroup"], _link.GetRequestHeaders());
      }

      _responseHeaders.EndUpdate();
    }

    private void PopulateIncoming()
    {
      this.SetupLinkList(_tabIncomingLinks, _link.GetIncomingLinks());
    }

    /// <summary>
    /// Each call adds a new list control to the page. The load flags keep this to once per tab.
    /// </summary>
    private void SetupLinkList(Control owner, ICollection<LinkInfo> data)
    {
      LinksListView list;

      list = new LinksListView
      {
        Dock = DockStyle.Fill
      };

      list.Bind(data);
      owner.Controls.Add(list);
    }

    private void PopulateOutgoings()
    {
      this.SetupLinkList(_tabOutgoingLinks, _link.GetOutgoingLinks());
    }

    private void PopulateProperties()
    {
      _documentTitleTextBox.Text = _link.DocumentTitle;

      _lastModifiedTextBox.Text = _link.LastModified;

      _descriptionTextBox.Text = _link.Description;
    }

    private void PopulateRedirect()
    {
      DateTime? date;
      TimeSpan span;

      _urlTextBox.Text = UriHelpers.ToRawString(_link.Uri);

      // The redirect controls start disabled and are enabled only here.
      if (_link.IsRedirect)
      {
        _redirectTextBox.Text = UriHelpers.ToRawString(_link.RedirectsTo.Uri);

        _redirectTextBox.Enabled = true;
        _redirectOpenLinkButton.Enabled = true;
        _redirectLabel.Enabled = true;
      }

      groupBoxOpenLocal.Enabled = !string.IsNullOrEmpty(_link.LocalFileName);

      _contentTypeTextBox.Text = _link.ContentType;
      _localFileNameTextBox.Text = _link.LocalFileName;

      date = _link.LastDownloaded;

      // Without a download date, both the date and the status stay blank. A status reads as the
      // number followed by its description in parentheses.
      if (date != null)
      {
        _downloadedTextBox.Text = date.Value.ToLocalTime().ToString(CultureInfo.InvariantCulture);

        _statusTextBox.Text = string.Format("{0} ({1})", (int)_link.HttpStatus, _link.HttpStatus.GetEnumDescription());
      }

      _skippedReasonTextBox.Text = _link.Excluded ? string.Format("Excluded by {0}.", _link.SkipReason.GetEnumDescription()) : "Not Skipped";

      _errorTextBox.Text = _link.ErrorText;

      // Zero sizes and zero durations are left blank rather than shown as 0.
      if (_link.ContentLength > 0L)
      {
        _sizeTextBox.Text = _link.ContentLength.ToString();
      }

      _exceptionLinkLabel.Enabled = _link.Exception != null;

      span = _link.Duration;

      if (span.Ticks > 0L)
      {
        _durationTextBox.Text = span.ToString();
      }
    }

    private void _propertiesCloseButton_Click(object sender, EventArgs e)
    {
      // If the Document tab was never opened, its text boxes are still empty. Copying them back
      // would blank the link's title and description.
      if (_linksLoaded[_tabControl.TabPages.IndexOf(_tabInfo)])
      {
        _link.DocumentTitle = _documentTitleTextBox.Text;
        _link.Description = _descriptionTextBox.Text;
      }

      this.Close();
    }

    private void _redirectOpenLinkButton_Click(object sender, EventArgs e)
    {
      // Opens a further properties dialog for the redirect target, rebuilt from the text box.
      WebCrawlerUiHelpers.ShowLinkInfoProperties(UriHelpers.CreateUri(_redirectTextBox.Text));
    }

    private void _exceptionLinkLabel_Click(object sender, EventArgs e)
    {
      ExceptionManager.ShowSendReportDialog(_link.Exception, DateTime.UtcNow, true, UriHelpers.ToRawString(_link.Uri));
    }

    private void _tabControl_Selected(object sender, TabControlEventArgs e)
    {
      // The flag is set before populating, so a tab whose loading fails is not retried when it is
      // selected again.
      if (e.TabPageIndex < _linksLoaded.Length && !_linksLoaded[e.TabPageIndex])
      {
        this.PerformAction(() =>
        {
          _linksLoaded[e.TabPageIndex] = true;

          if (e.TabPage == _tabProperties)
          {
            this.PopulateRedirect();
          }
          else if (e.TabPage == _tabInfo)
          {
            this.PopulateProperties();
          }
          else if (e.TabPage == _tabResponseHeaders)
          {
            this.PopulateHeaders();
          }
          else if (e.TabPage == _tabIncomingLinks)
          {
            this.PopulateIncoming();
          }
          else if (e.TabPage == _tabOutgoingLinks)
          {
            this.PopulateOutgoings();
          }
        });
      }
    }

    private void _toolStripButton1_Click(object sender, EventArgs e)
    {
      ProcessHelpers.StartProcess(_localFileNameTextBox.Text);
    }

    private void _toolStripButton2_Click(object sender, EventArgs e)
    {
      // The "/select," argument makes Explorer open the folder with the file highlighted. The path
      // is quoted so that spaces survive.
      ProcessHelpers.StartProcess("explorer", string.Format("/select,\"{0}\"", _localFileNameTextBox.Text));
    }

    private void _openLinkButton_Click(object sender, EventArgs e)
    {
      ProcessHelpers.StartProcess(_urlTextBox.Text);
    }

    #endregion
  }
}
