/*
 * Hosts an embedded web browser supplied by the project inside a resizable dialog, with a toolbar
 * (back, forward, address field, reload, stop), an optional menu bar and a status label. When the
 * dialog is shown, LoadStartPage creates the browser control asynchronously, wires its events and
 * then navigates to the project's URI if it parses. Browser events then drive the UI: navigation
 * start and completion toggle stop and reload, URI changes refresh the address field, and history
 * changes toggle back and forward. Every user command passes through ExecCommand, which beeps
 * instead of acting until the browser host exists. On closing, handlers are detached and the
 * browser is shut down before its host control is removed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.Net.Http;
using Cyotek.Web.Crawler.Abstractions.Windows.Forms;
using Cyotek.Web.Crawler.Dom;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Web.Crawler.Ui.ToolStripControllerHosts;

namespace Cyotek.Web.Crawler.Ui
{
  public class WebBrowserDialog : Windows.Forms.Dialog
  {
    #region Constants

    /// <summary>
    /// Key object for the NavigationComplete handler entry in the component's Events list.
    /// </summary>
    private static readonly object NavigationCompleteEvent = new object();

    #endregion Constants

    #region Fields

    private readonly WebCrawlerProject _project;

    /// <summary>
    /// AcceptButton saved while the address field has focus, restored when focus leaves it.
    /// </summary>
    private IButtonControl _originalAcceptButton;

    private IEmbeddedWebBrowser _webBrowser;

    /// <summary>
    /// Backing value for ShowMenuBar; LoadStartPage applies it to the menu again just before the
    /// browser is created.
    /// </summary>
    private bool _showMenuBar;

    /// <summary>
    /// Control returned by CreateWebBrowserAsync; stays null until initialisation succeeds and is
    /// reset to null after shutdown, so ExecCommand treats null as "not ready".
    /// </summary>
    private Control _webBrowserHost;

    private System.ComponentModel.IContainer _components;

    private Cyotek.Windows.Forms.ToolStrip mainToolStrip;

    private System.Windows.Forms.ToolStripButton backwardsButton;

    private System.Windows.Forms.ToolStripButton forwardsButton;

    private System.Windows.Forms.ToolStripButton reloadButton;

    private System.Windows.Forms.ToolStripButton stopButton;

    private Cyotek.Windows.Forms.StatusStrip statusStrip;

    private System.Windows.Forms.ToolStripStatusLabel statusLabel;

    private UriTextBoxHost txtUri;

    private System.Windows.Forms.MenuStrip mainMenu;

    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem goToToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem backwardsToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem forwardsToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem reloadToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem viewHelpTopicContentsMenuItem;

    private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;

    #endregion Fields

    public WebBrowserDialog()
    {
      InitializeComponent();
    }

    public WebBrowserDialog(WebCrawlerProject project)
      : this()
    {
      _project = project;
    }

    #region Events

    /// <inheritdoc/>
    [Category("MemberTypes.Event")]
    public event EventHandler NavigationComplete
    {
      add => Events.AddHandler(NavigationCompleteEvent, value);
      remove => Events.RemoveHandler(NavigationCompleteEvent, value);
    }

    #endregion Events

    #region Properties

    /// <summary>
    /// The default matches the value InitializeComponent assigns.
    /// </summary>
    [DefaultValue(true)]
    public override bool AutoSaveLayout
    {
      get => base.AutoSaveLayout;
      set => base.AutoSaveLayout = value;
    }

    [DefaultValue(false)]
    public bool ShowMenuBar
    {
      get => _showMenuBar;
      set
      {
        _showMenuBar = value;
        
        if (mainMenu != null)
        {
          mainMenu.Visible = value;
        }
      }
    }
    protected IEmbeddedWebBrowser EmbeddedWebBrowser => _webBrowser;

    protected WebCrawlerProject Project => _project;

    protected ToolStrip Toolbar => mainToolStrip;

    /// <summary>
    /// Container that InitializeControl adds the browser control to; derived dialogs can override
    /// it to host the browser elsewhere.
    /// </summary>
    protected virtual Control WebBrowserHost => this;

    #endregion

    #region Methods

    /// <summary>
    /// The browser host is created at run time and is not part of _components, so it is disposed
    /// separately.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _components?.Dispose();
        _webBrowserHost?.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Runs a browser command only once both the browser and its host exist; exceptions from the
    /// command are shown to the user rather than propagated, and an unready browser just beeps.
    /// </summary>
    protected void ExecCommand(Action<IEmbeddedWebBrowser> command)
    {
      if (_webBrowser != null && _webBrowserHost != null)
      {
        try
        {
          command(_webBrowser);
        }
        catch (Exception ex)
        {
          Cyotek.Windows.Forms.MessageWindow.Show(ex);
        }
      }
      else
      {
        SystemSounds.Beep.Play();
      }
    }

    /// <summary>
    /// Needs an initialised browser. BaseUri is assigned from the browser's current URI before the
    /// markup is loaded into the document.
    /// </summary>
    protected async Task<Dom.HtmlDocument> GetHtmlDocumentAsync()
    {
      string html;
      Dom.HtmlDocument document;

      html = await _webBrowser.GetHtmlAsync();

      document = new Dom.HtmlDocument { BaseUri = UriHelpers.ToRawString(_webBrowser.Uri) };
      document.LoadHtml(html);

      return document;
    }

    protected virtual void OnNavigationComplete(EventArgs e)
    {
      var handler = (EventHandler)Events[NavigationCompleteEvent];
      handler?.Invoke(this, e);
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // Keeps the address field stretched to whatever width the other toolbar items leave free.
      ResizeUriField();
    }

    private void _webBrowser_HistoryChanged(object sender, EventArgs e)
    {
      UpdateButtonState();
    }

    /// <summary>
    /// Refreshes busy state first, then raises NavigationComplete for subscribers.
    /// </summary>
    private void _webBrowser_NavigationCompleted(object sender, EventArgs e)
    {
      UpdateBusyState();

      OnNavigationComplete(EventArgs.Empty);
    }

    private void _webBrowser_NavigationStarting(object sender, EmbeddedWebBrowserUriEventArgs e)
    {
      // Shows the destination URI while loading; UriChanged clears it again.
      statusLabel.Text = e.Uri?.ToString() ?? string.Empty;

      UpdateBusyState();
    }

    private void _webBrowser_UriChanged(object sender, EmbeddedWebBrowserUriEventArgs e)
    {
      statusLabel.Text = string.Empty;
      txtUri.BaseUri = e.Uri;
    }

    private void customToolStrip_ItemChanged(object sender, ToolStripItemEventArgs e)
    {
      ResizeUriField();
    }

    /// <summary>
    /// Handler for the close menu item (Ctrl+W); the dialog is closed with a Cancel result.
    /// </summary>
    private void DialogFormClosed(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Handlers are attached before the browser control is created. If anything fails, the error is
    /// reported and _webBrowserHost stays null, leaving commands disabled through ExecCommand.
    /// </summary>
    private async Task InitializeControl()
    {
      try
      {
        _webBrowser = WebCrawlerProjectExtensions.GetEmbeddedBrowser(_project);

        _webBrowser.NavigationStarting += _webBrowser_NavigationStarting;
        _webBrowser.NavigationCompleted += _webBrowser_NavigationCompleted;
        _webBrowser.UriChanged += _webBrowser_UriChanged;
        _webBrowser.HistoryChanged += _webBrowser_HistoryChanged;

        _webBrowserHost = await _webBrowser.CreateWebBrowserAsync();
        _webBrowserHost.Dock = DockStyle.Fill;
        WebBrowserHost.Controls.Add(_webBrowserHost);
        // Bringing the control to the front makes it dock last, so the fill takes only the space
        // left by the menu, toolbar and status strip.
        _webBrowserHost.BringToFront();
        _webBrowserHost.Focus();
      }
      catch (Exception ex)
      {
        ExceptionHandler.ExceptionManager.ProcessUserException(ex, this.Text, "Unable to initialize page.");
      }
    }

    /// <summary>
    /// Asynchronous so the dialog is displayed before the browser is created and the start page is
    /// loaded.
    /// </summary>
    private async void WebBrowserDialogShown(object sender, EventArgs e)
    {
      await LoadStartPage();
    }

    private async Task LoadStartPage()
    {
      string uriString;

      // In the designer no browser is created and nothing is navigated.
      if (Cyotek.Windows.Forms.Extensions.IsDesignTime(this))
      {
        return;
      }

      mainMenu.Visible = _showMenuBar;

      uriString = _project?.Uri;

      // The help item is only enabled when the dialog has a help topic.
      viewHelpTopicContentsMenuItem.Enabled = !string.IsNullOrEmpty(this.HelpTopic);

      await InitializeControl();

      // A null or empty project URI, or one TryCreateUri rejects, leaves the browser blank without
      // any message.
      if (!string.IsNullOrEmpty(uriString))
      {
        if (UriHelpers.TryCreateUri(uriString, out var uri))
        {
          txtUri.TargetUri = uri;
          txtUri.BaseUri = uri;

          NavigateUri(uri);
        }
      }
    }

    private async void WebBrowserDialogFormClosing(object sender, CancelEventArgs e)
    {
      // Skips teardown when another handler cancelled the close, or when the host was never
      // created or is already gone.
      if (e.Cancel || _webBrowserHost == null || _webBrowserHost.IsDisposed)
      {
        return;
      }

      // Handlers are detached first so no UI updates run against a browser that is shutting down.
      _webBrowser.NavigationStarting -= _webBrowser_NavigationStarting;
      _webBrowser.UriChanged -= _webBrowser_UriChanged;
      _webBrowser.HistoryChanged -= _webBrowser_HistoryChanged;
      _webBrowser.NavigationCompleted -= _webBrowser_NavigationCompleted;

      await _webBrowser.ShutdownWebBrowserAsync(_webBrowserHost);

      if (_webBrowserHost.Parent != null)
      {
        _webBrowserHost.Parent.Controls.Remove(_webBrowserHost);
      }

      // Clearing the field makes ExecCommand refuse further commands and makes a repeated close
      // skip teardown.
      _webBrowserHost = null;
    }

    /// <summary>
    /// A null URI plays the exclamation sound instead of navigating.
    /// </summary>
    private void NavigateUri(Uri uri)
    {
      if (uri != null)
      {
        ExecCommand(x => x.Navigate(uri));
      }
      else
      {
        SystemSounds.Exclamation.Play();
      }
    }

    private void ExecCommand_Backward(object sender, EventArgs e)
    {
      ExecCommand(x => x.GoBack());
    }

    private void ExecCommand_Forwards(object sender, EventArgs e)
    {
      ExecCommand(x => x.GoForward());
    }

    private void ExecCommand_Reload(object sender, EventArgs e)
    {
      ExecCommand(x => x.Refresh());
    }

    private bool IsNotAddressBar(ToolStripItem item)
    {
      return item != txtUri;
    }

    /// <summary>
    /// Worked example with a client width of 838, four 23-pixel buttons and all margins zero: width
    /// = 838 - (92 + 0 + 8) = 738. The null check covers OnResize running before
    /// InitializeComponent has created the toolbar.
    /// </summary>
    private void ResizeUriField()
    {
      if (mainToolStrip != null)
      {
        int width;

        var otherItemWidth = mainToolStrip.Items.Cast<ToolStripItem>()
          .Where(IsNotAddressBar)
          .Sum(x => x.Width + x.Margin.Horizontal);

        width = this.ClientSize.Width - (otherItemWidth + this.txtUri.Margin.Horizontal + 8);

        this.txtUri.Width = width;
        this.txtUri.Invalidate();
      }
    }

    private void ExecCommand_Stop(object sender, EventArgs e)
    {
      ExecCommand(x => x.Stop());
    }

    /// <summary>
    /// Stop is enabled only while the browser is busy and reload only while it is idle, with
    /// toolbar and menu kept in step. This assumes _webBrowser is set.
    /// </summary>
    private void UpdateBusyState()
    {
      stopButton.Enabled = _webBrowser.IsBusy;
      reloadButton.Enabled = !_webBrowser.IsBusy;

      stopToolStripMenuItem.Enabled = _webBrowser.IsBusy;
      reloadToolStripMenuItem.Enabled = !_webBrowser.IsBusy;
    }

    /// <summary>
    /// Unlike UpdateBusyState this tolerates a missing browser, disabling both directions.
    /// </summary>
    private void UpdateButtonState()
    {
      bool canGoBack;
      bool canGoForward;

      canGoBack = _webBrowser == null ? false : _webBrowser.CanGoBack;
      canGoForward = _webBrowser == null ? false : _webBrowser.CanGoForward;

      this.forwardsToolStripMenuItem.Enabled = canGoForward;
      this.backwardsToolStripMenuItem.Enabled = canGoBack;
      this.forwardsButton.Enabled = canGoForward;
      this.backwardsButton.Enabled = canGoBack;
    }

    private void InitializeComponent()
    {
      this.mainToolStrip = new Cyotek.Windows.Forms.ToolStrip();
      this.backwardsButton = new System.Windows.Forms.ToolStripButton();
      this.forwardsButton = new System.Windows.Forms.ToolStripButton();
      this.txtUri = new UriTextBoxHost();
      this.reloadButton = new System.Windows.Forms.ToolStripButton();
      this.stopButton = new System.Windows.Forms.ToolStripButton();
      this.statusStrip = new Cyotek.Windows.Forms.StatusStrip();
      this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.mainMenu = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.goToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.backwardsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.forwardsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.reloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.viewHelpTopicContentsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mainToolStrip.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.mainMenu.SuspendLayout();
      this.SuspendLayout();
      //
      // mainToolStrip
      //
      this.mainToolStrip.CanOverflow = false;
      this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.backwardsButton,
            this.forwardsButton,
            this.txtUri,
            this.reloadButton,
            this.stopButton});
      this.mainToolStrip.Location = new System.Drawing.Point(0, 24);
      this.mainToolStrip.Name = EmbeddedStringTable.LookupString(3492);
      this.mainToolStrip.Size = new System.Drawing.Size(838, 27);
      this.mainToolStrip.Stretch = true;
      this.mainToolStrip.TabIndex = 2;
      this.mainToolStrip.Text = EmbeddedStringTable.LookupString(3533);
      this.mainToolStrip.ItemAdded += new System.Windows.Forms.ToolStripItemEventHandler(this.customToolStrip_ItemChanged);
      this.mainToolStrip.ItemRemoved += new System.Windows.Forms.ToolStripItemEventHandler(this.customToolStrip_ItemChanged);
      //
      // backwardsButton
      //
      this.backwardsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.backwardsButton.Enabled = false;
      this.backwardsButton.Image = Properties.Resources.ResourceBitmap16;
      this.backwardsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.backwardsButton.Name = EmbeddedStringTable.LookupString(3525);
      this.backwardsButton.Size = new System.Drawing.Size(23, 24);
      this.backwardsButton.Text = EmbeddedStringTable.LookupString(3561);
      this.backwardsButton.Click += new System.EventHandler(this.ExecCommand_Backward);
      //
      // forwardsButton
      //
      this.forwardsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.forwardsButton.Enabled = false;
      this.forwardsButton.Image = Properties.Resources.ResourceBitmap17;
      this.forwardsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.forwardsButton.Name = EmbeddedStringTable.LookupString(3558);
      this.forwardsButton.Size = new System.Drawing.Size(23, 24);
      this.forwardsButton.Text = EmbeddedStringTable.LookupString(3333);
      this.forwardsButton.Click += new System.EventHandler(this.ExecCommand_Forwards);
      //
      // txtUri
      //
      this.txtUri.BackColor = System.Drawing.SystemColors.Window;
      this.txtUri.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtUri.Name = EmbeddedStringTable.LookupString(3357);
      this.txtUri.Size = new System.Drawing.Size(100, 24);
      this.txtUri.Enter += new System.EventHandler(this.WebBrowserDialog_Enter);
      this.txtUri.Leave += new System.EventHandler(this.WebBrowserDialog_Leave);
      this.txtUri.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WebBrowserDialog_KeyDown);
      //
      // reloadButton
      //
      this.reloadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.reloadButton.Enabled = false;
      this.reloadButton.Image = Properties.Resources.ResourceBitmap18;
      this.reloadButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.reloadButton.Name = EmbeddedStringTable.LookupString(3367);
      this.reloadButton.Size = new System.Drawing.Size(23, 24);
      this.reloadButton.Text = EmbeddedStringTable.LookupString(3406);
      this.reloadButton.Click += new System.EventHandler(this.ExecCommand_Reload);
      //
      // stopButton
      //
      this.stopButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.stopButton.Enabled = false;
      this.stopButton.Image = Properties.Resources.ResourceBitmap19;
      this.stopButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.stopButton.Name = EmbeddedStringTable.LookupString(3394);
      this.stopButton.Size = new System.Drawing.Size(23, 24);
      this.stopButton.Text = EmbeddedStringTable.LookupString(3438);
      this.stopButton.Click += new System.EventHandler(this.ExecCommand_Stop);
      //
      // statusStrip
      //
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
      this.statusStrip.Location = new System.Drawing.Point(0, 447);
      this.statusStrip.Name = EmbeddedStringTable.LookupString(3435);
      this.statusStrip.Size = new System.Drawing.Size(838, 22);
      this.statusStrip.TabIndex = 1;
      //
      // statusLabel
      //
      this.statusLabel.Name = EmbeddedStringTable.LookupString(3455);
      this.statusLabel.Size = new System.Drawing.Size(823, 17);
      this.statusLabel.Spring = true;
      this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // mainMenu
      //
      this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
      this.mainMenu.Location = new System.Drawing.Point(0, 0);
      this.mainMenu.Name = EmbeddedStringTable.LookupString(3714);
      this.mainMenu.Size = new System.Drawing.Size(838, 24);
      this.mainMenu.TabIndex = 3;
      this.mainMenu.Text = EmbeddedStringTable.LookupString(3732);
      //
      // fileToolStripMenuItem
      //
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem});
      this.fileToolStripMenuItem.Name = EmbeddedStringTable.LookupString(3729);
      this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
      this.fileToolStripMenuItem.Text = EmbeddedStringTable.LookupString(3758);
      //
      // closeToolStripMenuItem
      //
      this.closeToolStripMenuItem.Name = EmbeddedStringTable.LookupString(3748);
      this.closeToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W;
      this.closeToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
      this.closeToolStripMenuItem.Text = EmbeddedStringTable.LookupString(3763);
      this.closeToolStripMenuItem.Click += new System.EventHandler(this.DialogFormClosed);
      //
      // viewToolStripMenuItem
      //
      this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goToToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.reloadToolStripMenuItem});
      this.viewToolStripMenuItem.Name = EmbeddedStringTable.LookupString(3786);
      this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
      this.viewToolStripMenuItem.Text = EmbeddedStringTable.LookupString(3783);
      //
      // goToToolStripMenuItem
      //
      this.goToToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.backwardsToolStripMenuItem,
            this.forwardsToolStripMenuItem});
      this.goToToolStripMenuItem.Name = EmbeddedStringTable.LookupString(3805);
      this.goToToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
      this.goToToolStripMenuItem.Text = EmbeddedStringTable.LookupString(3837);
      //
      // backwardsToolStripMenuItem
      //
      this.backwardsToolStripMenuItem.Enabled = false;
      this.backwardsToolStripMenuItem.Image = Properties.Resources.ResourceBitmap16;
      this.backwardsToolStripMenuItem.Name = EmbeddedStringTable.LookupString(3584);
      this.backwardsToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Left;
      this.backwardsToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
      this.backwardsToolStripMenuItem.Text = EmbeddedStringTable.LookupString(3630);
      this.backwardsToolStripMenuItem.Click += new System.EventHandler(this.ExecCommand_Backward);
      //
      // forwardsToolStripMenuItem
      //
      this.forwardsToolStripMenuItem.Enabled = false;
      this.forwardsToolStripMenuItem.Image = Properties.Resources.ResourceBitmap17;
      this.forwardsToolStripMenuItem.Name = EmbeddedStringTable.LookupString(3632);
      this.forwardsToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Right;
      this.forwardsToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
      this.forwardsToolStripMenuItem.Text = EmbeddedStringTable.LookupString(3668);
      this.forwardsToolStripMenuItem.Click += new System.EventHandler(this.ExecCommand_Forwards);
      //
      // stopToolStripMenuItem
      //
      this.stopToolStripMenuItem.Image = Properties.Resources.ResourceBitmap19;
      this.stopToolStripMenuItem.Name = EmbeddedStringTable.LookupString(3680);
      this.stopToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
      this.stopToolStripMenuItem.Text = EmbeddedStringTable.LookupString(3999);
      this.stopToolStripMenuItem.Click += new System.EventHandler(this.ExecCommand_Stop);
      //
      // reloadToolStripMenuItem
      //
      this.reloadToolStripMenuItem.Image = Properties.Resources.ResourceBitmap18;
      this.reloadToolStripMenuItem.Name = EmbeddedStringTable.LookupString(4022);
      this.reloadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
      this.reloadToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
      this.reloadToolStripMenuItem.Text = EmbeddedStringTable.LookupString(4075);
      this.reloadToolStripMenuItem.Click += new System.EventHandler(this.ExecCommand_Reload);
      //
      // helpToolStripMenuItem
      //
      this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHelpTopicContentsMenuItem});
      this.helpToolStripMenuItem.Name = EmbeddedStringTable.LookupString(4085);
      this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
      this.helpToolStripMenuItem.Text = EmbeddedStringTable.LookupString(4082);
      //
      // viewHelpTopicContentsMenuItem
      //
      this.viewHelpTopicContentsMenuItem.Name = EmbeddedStringTable.LookupString(3864);
      this.viewHelpTopicContentsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
      this.viewHelpTopicContentsMenuItem.Size = new System.Drawing.Size(190, 22);
      this.viewHelpTopicContentsMenuItem.Text = EmbeddedStringTable.LookupString(3897);
      this.viewHelpTopicContentsMenuItem.Click += new System.EventHandler(this.HelpContentsResultsMenuItem_Click);
      //
      // WebBrowserDialog
      //
      this.AutoSaveLayout = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(838, 469);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.mainToolStrip);
      this.Controls.Add(this.mainMenu);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.MainMenuStrip = this.mainMenu;
      this.MaximizeBox = true;
      this.Name = EmbeddedStringTable.LookupString(3908);
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Shown += new System.EventHandler(this.WebBrowserDialogShown);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.WebBrowserDialogFormClosing);
      this.mainToolStrip.ResumeLayout(false);
      this.mainToolStrip.PerformLayout();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.mainMenu.ResumeLayout(false);
      this.mainMenu.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Methods

    /// <summary>
    /// Without this, pressing Enter in the address field would trigger the dialog's default button
    /// instead of navigating.
    /// </summary>
    private void WebBrowserDialog_Enter(object sender, EventArgs e)
    {
      // temporarily remove the accept button
      IButtonControl originalAcceptButton = this.AcceptButton;

      this._originalAcceptButton = originalAcceptButton;
      this.AcceptButton = null;
    }

    private void WebBrowserDialog_KeyDown(object sender, KeyEventArgs e)
    {
      // if the user pressed enter in the uri textbox, fire the nav command
      if (e.KeyCode == Keys.Return)
      {
        // BaseUri is the value LoadStartPage and UriChanged keep in sync with the address field.
        NavigateUri(this.txtUri.BaseUri);
      }
    }

    private void WebBrowserDialog_Leave(object sender, EventArgs e)
    {
      // restore the accept button
      this.AcceptButton = this._originalAcceptButton;
    }

    private void HelpContentsResultsMenuItem_Click(object sender, EventArgs e)
    {
      // Only reachable when HelpTopic is non-empty, since LoadStartPage disables the item
      // otherwise.
      HelpSystem.ShowTopic(this, HelpTopic);
    }
  }
}
