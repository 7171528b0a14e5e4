/*
 * Dialog that lists a crawl's links and shows details of the selected link in a collapsible side
 * panel. When the dialog is first shown, it reads colours from the settings, collapses the panel
 * and binds the list. Selecting an item sets the panel's LinkUri and restarts a 250 ms timer. When
 * the timer fires, DisplayMapForUri shows the link, or marks the work pending if the panel is
 * collapsed so that expanding it later catches up. Window metrics are saved on closing and
 * restored on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Ui.Settings;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class WebsiteLinksDialog : Dialog
  {
    private readonly LinkInfoCollection _linkMap;

    /// <summary>
    /// _lastUri and _pending together tell DisplayMapForUri whether there is anything left to
    /// display.
    /// </summary>
    private Uri _lastUri;

    private bool _pending;

    private Button _closeButton;

    private IContainer _components;

    private LinksListView _linksListControl;

    private Cyotek.Windows.Forms.SplitContainer _mainSplitContainer;

    private LinkDetailsPanel _nodeLinkMap;

    private Timer _panelTimer;

    private LinksToolStrip _linksToolStrip;

    private HelpButton _helpButton;

    public WebsiteLinksDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Only this constructor sets _linkMap, which both BindLinks and DisplayMapForUri read.
    /// </summary>
    public WebsiteLinksDialog(LinkInfoCollection linkMap, Uri baseUri)
      : this()
    {
      if (linkMap == null)
      {
        throw new ArgumentNullException(nameof(linkMap));
      }

      if (baseUri == null)
      {
        throw new ArgumentNullException(nameof(baseUri));
      }

      _linkMap = linkMap;

      _nodeLinkMap.BaseUri = baseUri;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      Cyotek.Windows.Forms.Extensions.SaveWindowMetrics(SettingsKey.DefaultSettings, this);

      base.OnClosing(e);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      Cyotek.Windows.Forms.Extensions.LoadWindowMetrics(SettingsKey.DefaultSettings, this);
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      ConfigureColors();

      // Collapsed before binding, so any DisplayMapForUri call made while collapsed only sets
      // _pending instead of loading details.
      _mainSplitContainer.CollapsePanel();

      this.BindLinks();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void _cancelButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void _linksListControl_ItemActivate(object sender, EventArgs e)
    {
      this.WithCurrent(WebCrawlerUiHelpers.ShowLinkInfoProperties);
    }

    private void _linksListControl_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.WithCurrent(SetCurrentLink);
    }

    private void BindLinks()
    {
      Cursor.Current = Cursors.WaitCursor;

      _linksListControl.Bind(_linkMap);

      Cursor.Current = Cursors.Default;
    }

    private void ConfigureColors()
    {
      Color newColor;
      Color missingColor;
      CrawlerAppSettings settings;

      settings = (CrawlerAppSettings) ServiceManager.Current.Settings;
      newColor = settings.NewItemColor;
      missingColor = settings.MissingItemColor;

      _linksListControl.NewItemColor = newColor;
      _linksListControl.MissingItemColor = missingColor;
    }

    private void WithCurrent(Action<LinkInfo> action)
    {
      int selectedIndex;

      selectedIndex = _linksListControl.SelectedIndex;

      // -1 means nothing is selected, in which case the action is skipped.
      if (selectedIndex != -1)
      {
        action(_linksListControl.GetItem(selectedIndex));
      }
    }

    private void _mainSplitContainer_IsCollapsedChanged(object sender, EventArgs e)
    {
      if (!_mainSplitContainer.IsCollapsed)
      {
        if (_pending)
        {
          DisplayMapForUri();
        }
      }
    }

    private void DisplayMapForUri()
    {
      Uri nu;

      nu = _nodeLinkMap.LinkUri;

      // Uri's != compares by value. Example: select A, collapse, then select B; the tick stores B
      // and sets _pending. Expanding then reaches here with B equal to _lastUri, but _pending
      // forces B to be shown.
      if (nu != _lastUri || _pending)
      {
        _lastUri = nu;

        if (!_mainSplitContainer.IsCollapsed)
        {
          _pending = false;

          if (nu != null)
          {
            Cursor.Current = Cursors.WaitCursor;

            // A URI not in the map leaves the panel's earlier content in place but still enables
            // the panel.
            if (_linkMap.ContainsUri(nu))
            {
              LinkInfo link;

              link = _linkMap[nu];

              _nodeLinkMap.DisplayLink(link);
            }

            _mainSplitContainer.Panel2.Enabled = true;

            Cursor.Current = Cursors.Default;
          }
          else
          {
            // With no URI, the panel is disabled rather than cleared.
            _mainSplitContainer.Panel2.Enabled = false;
          }
        }
        else
        {
          _pending = true;
        }
      }
    }

    private void _panelTimer_Tick(object sender, EventArgs e)
    {
      // Stopped first so each restart loads details only once, not every 250 ms.
      _panelTimer.Stop();

      this.DisplayMapForUri();
    }

    private void SetCurrentLink(LinkInfo link)
    {
      _nodeLinkMap.LinkUri = link.Uri;

      // Restarted on each selection change, so moving quickly through the list loads details only
      // after the selection settles.
      Cyotek.Windows.Forms.Extensions.Restart(_panelTimer);
    }

    private void InitializeComponent()
    {
      _components = new Container();
      _closeButton = new Button();
      _mainSplitContainer = new Cyotek.Windows.Forms.SplitContainer();
      _panelTimer = new Timer(_components);
      _helpButton = new HelpButton();
      _linksToolStrip = new LinksToolStrip();
      _linksListControl = new LinksListView();
      _nodeLinkMap = new LinkDetailsPanel();
      ((ISupportInitialize)_mainSplitContainer).BeginInit();
      _mainSplitContainer.Panel1.SuspendLayout();
      _mainSplitContainer.Panel2.SuspendLayout();
      _mainSplitContainer.SuspendLayout();
      this.SuspendLayout();
      //
      // _closeButton
      //
      _closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _closeButton.DialogResult = DialogResult.Cancel;
      _closeButton.Location = new Point(697, 526);
      _closeButton.Name = EmbeddedStringTable.LookupString(1075);
      _closeButton.Size = new Size(75, 23);
      _closeButton.TabIndex = 2;
      _closeButton.Text = EmbeddedStringTable.LookupString(1044);
      _closeButton.UseVisualStyleBackColor = true;
      _closeButton.Click += this._cancelButton_Click;
      //
      // _mainSplitContainer
      //
      _mainSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _mainSplitContainer.Location = new Point(12, 12);
      _mainSplitContainer.Name = EmbeddedStringTable.LookupString(1029);
      //
      // _mainSplitContainer.Panel1
      //
      _mainSplitContainer.Panel1.Controls.Add(_linksToolStrip);
      _mainSplitContainer.Panel1.Controls.Add(_linksListControl);
      //
      // _mainSplitContainer.Panel2
      //
      _mainSplitContainer.Panel2.Controls.Add(_nodeLinkMap);
      _mainSplitContainer.Size = new Size(760, 508);
      _mainSplitContainer.SplitterDistance = 456;
      _mainSplitContainer.TabIndex = 0;
      _mainSplitContainer.TogglePanel = FixedPanel.Panel2;
      _mainSplitContainer.IsCollapsedChanged += this._mainSplitContainer_IsCollapsedChanged;
      //
      // _panelTimer
      //
      _panelTimer.Interval = 250;
      _panelTimer.Tick += this._panelTimer_Tick;
      //
      // _helpButton
      //
      _helpButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _helpButton.HelpTopic = null;
      _helpButton.Location = new Point(616, 526);
      _helpButton.Name = EmbeddedStringTable.LookupString(1268);
      _helpButton.Size = new Size(75, 23);
      _helpButton.TabIndex = 1;
      _helpButton.Text = EmbeddedStringTable.LookupString(1039);
      _helpButton.UseVisualStyleBackColor = true;
      //
      // _linksToolStrip
      //
      _linksToolStrip.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _linksToolStrip.LinkListView = _linksListControl;
      _linksToolStrip.Location = new Point(329, 0);
      _linksToolStrip.Name = EmbeddedStringTable.LookupString(1120);
      _linksToolStrip.Size = new Size(127, 25);
      _linksToolStrip.TabIndex = 0;
      _linksToolStrip.Text = EmbeddedStringTable.LookupString(1120);
      //
      // _linksListControl
      //
      _linksListControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _linksListControl.Location = new Point(0, 28);
      _linksListControl.Name = EmbeddedStringTable.LookupString(1433);
      _linksListControl.Size = new Size(456, 480);
      _linksListControl.TabIndex = 1;
      _linksListControl.ItemActivate += this._linksListControl_ItemActivate;
      _linksListControl.SelectedIndexChanged += this._linksListControl_SelectedIndexChanged;
      //
      // _nodeLinkMap
      //
      _nodeLinkMap.Dock = DockStyle.Fill;
      _nodeLinkMap.Location = new Point(0, 0);
      _nodeLinkMap.Name = EmbeddedStringTable.LookupString(1232);
      _nodeLinkMap.Size = new Size(296, 508);
      _nodeLinkMap.TabIndex = 0;
      //
      // WebsiteLinksDialog
      //
      this.AcceptButton = _closeButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = _closeButton;
      this.ClientSize = new Size(784, 561);
      this.Controls.Add(_helpButton);
      this.Controls.Add(_mainSplitContainer);
      this.Controls.Add(_closeButton);
      this.FormBorderStyle = FormBorderStyle.Sizable;
      this.HelpTopic = EmbeddedStringTable.LookupString(1455);
      this.MaximizeBox = true;
      this.Name = EmbeddedStringTable.LookupString(1042);
      this.SizeGripStyle = SizeGripStyle.Show;
      this.Text = EmbeddedStringTable.LookupString(1085);
      _mainSplitContainer.Panel1.ResumeLayout(false);
      _mainSplitContainer.Panel1.PerformLayout();
      _mainSplitContainer.Panel2.ResumeLayout(false);
      ((ISupportInitialize)_mainSplitContainer).EndInit();
      _mainSplitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
