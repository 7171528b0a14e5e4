/*
 * Runs a quick crawl from a modal dialog, then copies the chosen settings back to the caller's
 * project when OK is pressed. The constructor keeps the caller's project and works on a clone that
 * has its rules, additional hosts and validators. Editor change events and a debounced text-box
 * timer write user edits into that clone. When the dialog is shown it creates and wires a crawler
 * of type T, then starts analysis at once if a start URI is already present. Crawler events may
 * arrive off the UI thread, so they are marshalled before they update the progress bar and URI
 * label; FinalizeCrawler cancels and unhooks the crawler when the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// T needs a parameterless constructor because InitializeScan creates the crawler with new T and
  /// then assigns its settings.
  /// </summary>
  public class QuickScanDialog<T> : CyotekForm
    where T : WebCrawler, new()
  {
    #region Instance Fields

    /// <summary>
    /// The caller's project, set only by the project constructor and written to only in
    /// OkButton_Click.
    /// </summary>
    private readonly WebCrawlerProject _originalProject;

    /// <summary>
    /// Working clone used as the crawler's Settings, so edits and forced scan options don't reach
    /// the caller until OK is pressed.
    /// </summary>
    private readonly WebCrawlerProject _project;

    /// <summary>
    /// Null before OnShown and after FinalizeCrawler.
    /// </summary>
    private T _crawler;

    /// <summary>
    /// Holds the last exception the crawler reported during the current run; it is cleared when a
    /// run starts and shown once the run finishes.
    /// </summary>
    private Exception _exception;

    private IContainer _components;

    private Button _analyzeButton;

    private Button _cancelButton;

    private Label _processedCountLabel;

    private IntegerUpDown _maximumDistanceNumericUpDown;

    private Cyotek.Windows.Forms.LinkLabel _sourceCodeLinkLabel;

    private Cyotek.Windows.Forms.ProgressBar _progressBar;

    private Label _urlLabel;

    private Cyotek.Windows.Forms.SplitContainer _setupSplitContainer;

    private CrawlModeEditor _setupCrawlModeEditor;

    /// <summary>
    /// Restarted on every layout of the right-hand panel, so the group box height is recalculated
    /// once, after layout has settled.
    /// </summary>
    private System.Windows.Forms.Timer _updateTitleTimer;

    private QuickSetupEditor _setupSetupEditor;

    private IntegerUpDown _maximumUrisNumericUpDown;

    private Label _maximumUrisPerHostLabel;

    private Button _okButton;

    private HelpLinkLabel _helpLinkLabel;

    private Cyotek.Windows.Forms.GroupBox _setupOptionsGroupBox;

    private Panel _dataContainerPanel;

    private TextBox _startUriTextBox;

    /// <summary>
    /// Debounces the start URI box so the project is updated only after typing pauses.
    /// </summary>
    private System.Windows.Forms.Timer _updateProjectTimer;

    #endregion

    #region Constructors

    public QuickScanDialog()
    {
      this.InitializeComponent();
    }

    public QuickScanDialog(WebCrawlerProject project)
      : this()
    {
      _originalProject = project;
      _project = project.Clone(WebCrawlerProjectCloneFlags.Rules | WebCrawlerProjectCloneFlags.AdditionalHosts | WebCrawlerProjectCloneFlags.Validators);
    }

    #endregion

    #region Overrides

    /// <summary>
    /// finished=false disables the setup controls during a run and true enables them again; the
    /// progress bar and URI label are reset in both cases.
    /// </summary>
    protected override void OnActionStateChange(bool finished,
      bool allowCancel)
    {
      this.UpdateCaption();

      _analyzeButton.Enabled = finished;
      _setupSplitContainer.Enabled = finished;
      _progressBar.Reset();
      _progressBar.Visible = false;
      _progressBar.Value = 0;
      _urlLabel.Text = string.Empty;
      _setupOptionsGroupBox.Enabled = finished;

      base.OnActionStateChange(finished, allowCancel);

      if (finished)
      {
        // Assigning null first means the setter always sees a changed value, so the editor reloads
        // from the clone even though the reference is the same.
        _setupSetupEditor.Project = null;
        _setupSetupEditor.Project = _project;

        if (_exception != null)
        {
          MessageWindow.Show(_exception);
        }
      }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // Cancels and unhooks the crawler first, so its event handlers don't reach controls that are
      // being torn down.
      this.FinalizeCrawler();

      _progressBar.Reset();

      base.OnFormClosing(e);
    }

    protected override void OnShown(EventArgs e)
    {
      // Must run before the automatic PerformClick below, because AnalyzeButton_Click uses
      // _crawler.
      this.InitializeScan();

      base.OnShown(e);

      _maximumDistanceNumericUpDown.Focus();

      if (!string.IsNullOrEmpty(_startUriTextBox.Text))
      {
        _analyzeButton.PerformClick();
      }
    }

    #endregion

    #region Private Methods

    private void InitializeScan()
    {
      // Quick scans always force these options on the clone, overriding whatever the caller's
      // project had.
      _project.AlwaysRequestLatestVersion = true;
      _project.MaxDepthBehavior = MaxDepthBehavior.Override;
      _project.StripQueryString = true;
      _project.RemoveFragments = true;

      _crawler = new T
      {
        Settings = _project,
        DontThrowUriExceptions = true,
        AcceptAllContentTypes = false
      };

      _crawler.TotalRequestsChanged += this.AnalysisCrawlerTotalRequestsChangedHandler;
      _crawler.CurrentRequestChanged += this.AnalysisCrawlerCurrentRequestChangedHandler;
      _crawler.Processing += this.AnalysisCrawlerProcessingHandler;
      _crawler.AnalyzeAsyncCompleted += this.AnalysisCompletedHandler;
      _crawler.CrawlException += this.CrawlerExceptionHandler;

      _setupCrawlModeEditor.CrawlMode = _project.CrawlMode;
      _setupCrawlModeEditor.MaximumDistance = _project.MaximumDistance;
      _setupCrawlModeEditor.ScanDepth = _project.ScanDepth;
      _startUriTextBox.Text = _project.Uri;

      this.UpdateCaption();
    }

    private void AnalysisCompletedHandler(object sender,
      AsyncCompletedEventArgs e)
    {
      this.EndAction();
    }

    /// <summary>
    /// The three progress handlers share one pattern: re-invoke on the form's thread, then on the
    /// control's thread, and if the control is already disposed, tear down the crawler.
    /// </summary>
    private void AnalysisCrawlerCurrentRequestChangedHandler(object sender,
      EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, EventArgs>(this.AnalysisCrawlerCurrentRequestChangedHandler), sender, e);
      }
      else
      {
        if (!_progressBar.IsDisposed)
        {
          if (_progressBar.InvokeRequired)
          {
            _progressBar.Invoke(new Action<object, EventArgs>(this.AnalysisCrawlerCurrentRequestChangedHandler), sender, e);
          }
          else
          {
            // CurrentRequest drives the bar's value, and TotalRequestsChanged sets its Maximum.
            _progressBar.Value = _crawler.CurrentRequest;
          }
        }
        else
        {
          this.FinalizeCrawler();
        }
      }
    }

    private void AnalysisCrawlerProcessingHandler(object sender,
      UriCancelEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, UriCancelEventArgs>(this.AnalysisCrawlerProcessingHandler), sender, e);
      }
      else
      {
        if (!_urlLabel.IsDisposed)
        {
          if (_urlLabel.InvokeRequired)
          {
            _urlLabel.Invoke(new Action<object, UriCancelEventArgs>(this.AnalysisCrawlerProcessingHandler), sender, e);
          }
          else
          {
            _urlLabel.Text = UriHelpers.ToRawString(e.Uri);
          }
        }
        else
        {
          this.FinalizeCrawler();
        }
      }
    }

    private void AnalysisCrawlerTotalRequestsChangedHandler(object sender,
      EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, EventArgs>(this.AnalysisCrawlerTotalRequestsChangedHandler), sender, e);
      }
      else
      {
        if (!_progressBar.IsDisposed)
        {
          if (_progressBar.InvokeRequired)
          {
            _progressBar.Invoke(new Action<object, EventArgs>(this.AnalysisCrawlerTotalRequestsChangedHandler), sender, e);
          }
          else
          {
            _progressBar.Maximum = _crawler.TotalRequests;
          }
        }
        else
        {
          this.FinalizeCrawler();
        }
      }
    }

    private void CrawlerExceptionHandler(object sender,
      ExceptionEventArgs e)
    {
      // Marking the exception handled stops the crawler from treating it as unhandled;
      // OnActionStateChange shows it once the run has finished.
      e.ExceptionHandled = true;
      _exception = e.Exception;
    }

    private void CrawlModeEditor_CrawlModeChanged(object sender,
      EventArgs e)
    {
      _project.CrawlMode = _setupCrawlModeEditor.CrawlMode;
    }

    private void CrawlModeEditor_MaximumDistanceChanged(object sender,
      EventArgs e)
    {
      _project.MaximumDistance = _setupCrawlModeEditor.MaximumDistance;
    }

    private void CrawlModeEditor_ScanDepthChanged(object sender,
      EventArgs e)
    {
      _project.ScanDepth = _setupCrawlModeEditor.ScanDepth;
    }

    private void CrawlModeEditor_SizeChanged(object sender,
      EventArgs e)
    {
      this.UpdateCrawlOptionsGroupBoxHeight();
    }

    private void UpdateCrawlOptionsGroupBoxHeight()
    {
      if (_setupOptionsGroupBox != null && _setupCrawlModeEditor != null)
      {
        // Adds 16 pixels below the editor; for example, an editor Bottom of 412 gives a group box
        // height of 428.
        _setupOptionsGroupBox.Height = _setupCrawlModeEditor.Bottom + 16;
      }
    }

    private void HelpLinkLabel_Click(object sender,
      EventArgs e)
    {
      HelpSystem.ShowTopic(this, this.HelpTopic);
    }

    private void UpdateTitleTimer_Tick(object sender,
      EventArgs e)
    {
      // Stopping the timer makes each restart trigger exactly one recalculation.
      _updateTitleTimer.Stop();
      this.UpdateCrawlOptionsGroupBoxHeight();
    }

    private void StartUriTextBox_TextChanged(object sender,
      EventArgs e)
    {
      _updateProjectTimer.Restart();
    }

    private void UpdateCaption()
    {
      // The caption is reduced to scheme, host and port, so credentials, path, query and fragment
      // are never shown; a missing or invalid URI leaves the caption as it is.
      if (!string.IsNullOrEmpty(_project.Uri) && UriHelpers.IsValidUri(_project.Uri))
      {
        UriBuilder temp;

        temp = new UriBuilder(_project.Uri)
        {
          Path = string.Empty,
          Query = string.Empty,
          Fragment = string.Empty,
          Password = string.Empty,
          UserName = string.Empty
        };

        this.Text = temp + " - Quick Scan";
      }
    }

    private void SetupPanel_Layout(object sender,
      LayoutEventArgs e)
    {
      _updateTitleTimer.Restart();
    }

    /// <summary>
    /// Runs on the dedicated STA thread, where Analyze blocks until the crawl ends; EndAction is
    /// then marshalled to the UI thread, but only if the form still has a live handle.
    /// </summary>
    private void Analyze()
    {
      try
      {
        _crawler.Analyze();

        if (!this.IsDisposed && this.IsHandleCreated)
        {
          this.Invoke(new MethodInvoker(this.EndAction));
        }
      }
      catch (Exception e)
      {
        this.EndAction();
        ExceptionManager.ProcessUserException(e, "Could not complete scan.", "Scan Failure");
      }
    }

    /// <summary>
    /// Copies _crawler into a local and nulls the field, so repeated calls from the closing path
    /// and the disposed-control handlers do nothing after the first.
    /// </summary>
    private void FinalizeCrawler()
    {
      WebCrawler crawler;

      crawler = _crawler;

      if (crawler != null)
      {
        if (crawler.IsAnalyzing)
        {
          crawler.Cancel();
        }

        crawler.TotalRequestsChanged -= this.AnalysisCrawlerTotalRequestsChangedHandler;
        crawler.Processing -= this.AnalysisCrawlerProcessingHandler;
        crawler.AnalyzeAsyncCompleted -= this.AnalysisCompletedHandler;
        crawler.CurrentRequestChanged -= this.AnalysisCrawlerCurrentRequestChangedHandler;
        crawler.CrawlException -= this.CrawlerExceptionHandler;

        _crawler = null;
      }
    }

    private void UpdateProjectTimer_Tick(object sender,
      EventArgs e)
    {
      _updateProjectTimer.Stop();
      this.UpdateProject();
    }

    /// <summary>
    /// AddPrefix runs before validation, so input without a scheme can still pass; text that stays
    /// invalid leaves the previous project Uri unchanged.
    /// </summary>
    private void UpdateProject()
    {
      string uri;

      uri = UriHelpers.AddPrefix(_startUriTextBox.Text);

      if (UriHelpers.IsValidUri(uri))
      {
        _project.Uri = uri;
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// While a run is active, resetting DialogResult stops the button's Cancel result from closing
    /// the dialog, so this click only cancels the crawl.
    /// </summary>
    private void CancelButton_Click(object sender,
      EventArgs e)
    {
      WebCrawler crawler;

      crawler = _crawler;

      if (crawler != null && crawler.IsAnalyzing)
      {
        this.DialogResult = DialogResult.None;
        _crawler.Cancel();
      }
      else
      {
        this.Close();
      }
    }

    private void OkButton_Click(object sender,
      EventArgs e)
    {
      // Copies the raw text box contents, not the prefixed value that UpdateProject writes to the
      // clone.
      _originalProject.Uri = _startUriTextBox.Text;
      _originalProject.CrawlMode = _setupCrawlModeEditor.CrawlMode;
      _originalProject.MaximumDistance = _setupCrawlModeEditor.MaximumDistance;
      _originalProject.ScanDepth = _setupCrawlModeEditor.ScanDepth;

      using (_originalProject.AdditionalHosts.LockUpdates())
      {
        _originalProject.AdditionalHosts.Clear();
        _originalProject.AdditionalHosts.AddRange(_project.AdditionalHosts);
      }

      // Each rule is cloned, so the caller's project holds no Rule instances that are shared with
      // the dialog's working copy.
      using (_originalProject.Rules.LockUpdates())
      {
        _originalProject.Rules.Clear();

        foreach (Rule ruleTemplate in _project.Rules)
        {
          _originalProject.Rules.Add(ruleTemplate.Clone());
        }
      }

      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void AnalyzeButton_Click(object sender,
      EventArgs e)
    {
      // Clearing the result keeps the dialog open while a scan runs.
      this.DialogResult = DialogResult.None;

      if (WebCrawlerUiHelpers.ValidateProjectProperties(_project, WebCrawlerUiHelpers.GetUriValidationLevel(_project, ValidationLevels.Analyze)))
      {
        try
        {
          this.BeginAction(true);

          _exception = null;
          _progressBar.Visible = true;
          _progressBar.State = ProgressBarState.Marquee;
          // These per-run limits come from the Options up-downs, which allow a depth of 1 to 9 and
          // 1 to 1000 URIs per host.
          _crawler.MaxDepthOverride = _maximumDistanceNumericUpDown.Value;
          _crawler.MaxUrisPerHost = _maximumUrisNumericUpDown.Value;

          if (_project.EmbeddedBrowserMode == EmbeddedBrowserMode.None)
          {
            // Without an embedded browser the crawler runs asynchronously, and
            // AnalyzeAsyncCompleted calls EndAction.
            _crawler.AnalyzeAsync();
          }
          else
          {
            Thread thread;

            thread = new Thread(this.Analyze);
            // An embedded browser mode needs a single-threaded apartment thread, so the blocking
            // Analyze runs on a new STA thread instead.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
          }
        }
        catch (Exception ex)
        {
          this.EndAction();
          ExceptionManager.ProcessUserException(ex, "Could not complete scan.", "Scan Failure");
        }
      }
    }

    #endregion

    /// <summary>
    /// Builds the layout. OK is the accept button and Close is the cancel button, and both help
    /// link labels open the same help topic. Neither timer is given an Interval, so both use the
    /// Timer's default.
    /// </summary>
    private void InitializeComponent()
    {
      this._components = new System.ComponentModel.Container();
      this._maximumUrisNumericUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this._maximumUrisPerHostLabel = new System.Windows.Forms.Label();
      this._processedCountLabel = new System.Windows.Forms.Label();
      this._maximumDistanceNumericUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this._sourceCodeLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._helpLinkLabel = new Cyotek.Windows.Forms.HelpLinkLabel();
      this._cancelButton = new System.Windows.Forms.Button();
      this._setupSplitContainer = new Cyotek.Windows.Forms.SplitContainer();
      this._setupSetupEditor = new Cyotek.Web.Crawler.Ui.QuickSetupEditor();
      this._dataContainerPanel = new System.Windows.Forms.Panel();
      this._setupOptionsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this._setupCrawlModeEditor = new Cyotek.Web.Crawler.Ui.CrawlModeEditor();
      this._startUriTextBox = new System.Windows.Forms.TextBox();
      this._okButton = new System.Windows.Forms.Button();
      this._progressBar = new Cyotek.Windows.Forms.ProgressBar();
      this._analyzeButton = new System.Windows.Forms.Button();
      this._urlLabel = new System.Windows.Forms.Label();
      this._updateTitleTimer = new System.Windows.Forms.Timer(this._components);
      this._updateProjectTimer = new System.Windows.Forms.Timer(this._components);
      Cyotek.Windows.Forms.GroupBox optionsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      System.Windows.Forms.Panel hostPanel = new System.Windows.Forms.Panel();
      System.Windows.Forms.TableLayoutPanel layoutPanel = new System.Windows.Forms.TableLayoutPanel();
      Cyotek.Windows.Forms.GroupBox startUriGroupBox = new Cyotek.Windows.Forms.GroupBox();
      System.Windows.Forms.Label urlLabel = new System.Windows.Forms.Label();
      optionsGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this._maximumUrisNumericUpDown).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this._maximumDistanceNumericUpDown).BeginInit();
      hostPanel.SuspendLayout();
      layoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this._setupSplitContainer).BeginInit();
      this._setupSplitContainer.Panel1.SuspendLayout();
      this._setupSplitContainer.Panel2.SuspendLayout();
      this._setupSplitContainer.SuspendLayout();
      this._dataContainerPanel.SuspendLayout();
      this._setupOptionsGroupBox.SuspendLayout();
      startUriGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // optionsGroupBox
      // 
      optionsGroupBox.Controls.Add(this._maximumUrisNumericUpDown);
      optionsGroupBox.Controls.Add(this._maximumUrisPerHostLabel);
      optionsGroupBox.Controls.Add(this._processedCountLabel);
      optionsGroupBox.Controls.Add(this._maximumDistanceNumericUpDown);
      optionsGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      optionsGroupBox.Location = new System.Drawing.Point(0, 0);
      optionsGroupBox.Name = "_optionsGroupBox";
      optionsGroupBox.Size = new System.Drawing.Size(325, 60);
      optionsGroupBox.TabIndex = 0;
      optionsGroupBox.TabStop = false;
      optionsGroupBox.Text = "Options";
      // 
      // _maximumUrisNumericUpDown
      // 
      this._maximumUrisNumericUpDown.Location = new System.Drawing.Point(110, 32);
      this._maximumUrisNumericUpDown.Maximum = 1000;
      this._maximumUrisNumericUpDown.Minimum = 1;
      this._maximumUrisNumericUpDown.Name = "_maximumUrisNumericUpDown";
      this._maximumUrisNumericUpDown.Size = new System.Drawing.Size(55, 20);
      this._maximumUrisNumericUpDown.TabIndex = 3;
      this._maximumUrisNumericUpDown.Value = 50;
      // 
      // _maximumUrisPerHostLabel
      // 
      this._maximumUrisPerHostLabel.AutoSize = true;
      this._maximumUrisPerHostLabel.Location = new System.Drawing.Point(107, 16);
      this._maximumUrisPerHostLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
      this._maximumUrisPerHostLabel.Name = "_maximumUrisPerHostLabel";
      this._maximumUrisPerHostLabel.Size = new System.Drawing.Size(127, 13);
      this._maximumUrisPerHostLabel.TabIndex = 1;
      this._maximumUrisPerHostLabel.Text = "Maximum URIs Per Host";
      // 
      // _processedCountLabel
      // 
      this._processedCountLabel.AutoSize = true;
      this._processedCountLabel.Location = new System.Drawing.Point(8, 16);
      this._processedCountLabel.Name = "_processedCountLabel";
      this._processedCountLabel.Size = new System.Drawing.Size(84, 13);
      this._processedCountLabel.TabIndex = 0;
      this._processedCountLabel.Text = "Maximum Depth";
      // 
      // _maximumDistanceNumericUpDown
      // 
      this._maximumDistanceNumericUpDown.Location = new System.Drawing.Point(11, 32);
      this._maximumDistanceNumericUpDown.Maximum = 9;
      this._maximumDistanceNumericUpDown.Minimum = 1;
      this._maximumDistanceNumericUpDown.Name = "_maximumDistanceNumericUpDown";
      this._maximumDistanceNumericUpDown.Size = new System.Drawing.Size(55, 20);
      this._maximumDistanceNumericUpDown.TabIndex = 2;
      this._maximumDistanceNumericUpDown.Value = 1;
      // 
      // hostPanel
      // 
      hostPanel.Controls.Add(this._sourceCodeLinkLabel);
      hostPanel.Controls.Add(this._helpLinkLabel);
      hostPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      hostPanel.Location = new System.Drawing.Point(0, 470);
      hostPanel.Name = "hostPanel";
      hostPanel.Size = new System.Drawing.Size(342, 44);
      hostPanel.TabIndex = 2;
      // 
      // _sourceCodeLinkLabel
      // 
      this._sourceCodeLinkLabel.Location = new System.Drawing.Point(0, 23);
      this._sourceCodeLinkLabel.Name = "_sourceCodeLinkLabel";
      this._sourceCodeLinkLabel.Size = new System.Drawing.Size(143, 14);
      this._sourceCodeLinkLabel.TabIndex = 1;
      this._sourceCodeLinkLabel.Text = "Cyotek WebCrawler {0}";
      this._sourceCodeLinkLabel.Click += new System.EventHandler(this.HelpLinkLabel_Click);
      // 
      // _helpLinkLabel
      // 
      this._helpLinkLabel.HelpTopic = "web-crawler/quick-scan.html";
      this._helpLinkLabel.Location = new System.Drawing.Point(0, 3);
      this._helpLinkLabel.Name = "_helpLinkLabel";
      this._helpLinkLabel.Size = new System.Drawing.Size(216, 14);
      this._helpLinkLabel.TabIndex = 0;
      this._helpLinkLabel.Text = "Find help on the {0} tab.";
      // 
      // layoutPanel
      // 
      layoutPanel.ColumnCount = 5;
      layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      layoutPanel.Controls.Add(this._cancelButton, 4, 1);
      layoutPanel.Controls.Add(this._setupSplitContainer, 0, 0);
      layoutPanel.Controls.Add(this._okButton, 3, 1);
      layoutPanel.Controls.Add(this._progressBar, 0, 1);
      layoutPanel.Controls.Add(this._analyzeButton, 2, 1);
      layoutPanel.Controls.Add(this._urlLabel, 1, 1);
      layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      layoutPanel.Location = new System.Drawing.Point(0, 0);
      layoutPanel.Name = "MainTableLayoutPanel";
      layoutPanel.Padding = new System.Windows.Forms.Padding(6);
      layoutPanel.RowCount = 2;
      layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      layoutPanel.Size = new System.Drawing.Size(784, 561);
      layoutPanel.TabIndex = 0;
      // 
      // _cancelButton
      // 
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(700, 529);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 5;
      this._cancelButton.Text = "&Close";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      // 
      // _setupSplitContainer
      // 
      layoutPanel.SetColumnSpan(this._setupSplitContainer, 5);
      this._setupSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this._setupSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this._setupSplitContainer.Location = new System.Drawing.Point(9, 9);
      this._setupSplitContainer.Name = "_setupSplitContainer";
      // 
      // _setupSplitContainer.Panel1
      // 
      this._setupSplitContainer.Panel1.Controls.Add(this._setupSetupEditor);
      // 
      // _setupSplitContainer.Panel2
      // 
      this._setupSplitContainer.Panel2.Controls.Add(this._dataContainerPanel);
      this._setupSplitContainer.Panel2.Controls.Add(hostPanel);
      this._setupSplitContainer.Panel2.Layout += new System.Windows.Forms.LayoutEventHandler(this.SetupPanel_Layout);
      this._setupSplitContainer.Size = new System.Drawing.Size(766, 514);
      this._setupSplitContainer.SplitterDistance = 416;
      this._setupSplitContainer.TabIndex = 0;
      this._setupSplitContainer.TogglePanel = System.Windows.Forms.FixedPanel.Panel2;
      // 
      // _setupSetupEditor
      // 
      this._setupSetupEditor.Dock = System.Windows.Forms.DockStyle.Fill;
      this._setupSetupEditor.Location = new System.Drawing.Point(0, 0);
      this._setupSetupEditor.Name = "_setupSetupEditor";
      this._setupSetupEditor.Size = new System.Drawing.Size(416, 514);
      this._setupSetupEditor.TabIndex = 0;
      this._setupSetupEditor.TabStop = false;
      // 
      // _dataContainerPanel
      // 
      this._dataContainerPanel.AutoScroll = true;
      this._dataContainerPanel.Controls.Add(this._setupOptionsGroupBox);
      this._dataContainerPanel.Controls.Add(startUriGroupBox);
      this._dataContainerPanel.Controls.Add(optionsGroupBox);
      this._dataContainerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dataContainerPanel.Location = new System.Drawing.Point(0, 0);
      this._dataContainerPanel.Name = "_dataContainerPanel";
      this._dataContainerPanel.Size = new System.Drawing.Size(342, 470);
      this._dataContainerPanel.TabIndex = 1;
      // 
      // _setupOptionsGroupBox
      // 
      this._setupOptionsGroupBox.Controls.Add(this._setupCrawlModeEditor);
      this._setupOptionsGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      this._setupOptionsGroupBox.Location = new System.Drawing.Point(0, 120);
      this._setupOptionsGroupBox.Name = "_setupOptionsGroupBox";
      this._setupOptionsGroupBox.Size = new System.Drawing.Size(325, 430);
      this._setupOptionsGroupBox.TabIndex = 1;
      this._setupOptionsGroupBox.TabStop = false;
      this._setupOptionsGroupBox.Text = "Crawl Options";
      // 
      // _setupCrawlModeEditor
      // 
      this._setupCrawlModeEditor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._setupCrawlModeEditor.Location = new System.Drawing.Point(11, 19);
      this._setupCrawlModeEditor.MaximumDistance = null;
      this._setupCrawlModeEditor.Name = "_setupCrawlModeEditor";
      this._setupCrawlModeEditor.ShowHelpLink = false;
      this._setupCrawlModeEditor.Size = new System.Drawing.Size(314, 393);
      this._setupCrawlModeEditor.TabIndex = 0;
      this._setupCrawlModeEditor.CrawlModeChanged += new System.EventHandler(this.CrawlModeEditor_CrawlModeChanged);
      this._setupCrawlModeEditor.MaximumDistanceChanged += new System.EventHandler(this.CrawlModeEditor_MaximumDistanceChanged);
      this._setupCrawlModeEditor.ScanDepthChanged += new System.EventHandler(this.CrawlModeEditor_ScanDepthChanged);
      this._setupCrawlModeEditor.SizeChanged += new System.EventHandler(this.CrawlModeEditor_SizeChanged);
      // 
      // startUriGroupBox
      // 
      startUriGroupBox.Controls.Add(this._startUriTextBox);
      startUriGroupBox.Controls.Add(urlLabel);
      startUriGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      startUriGroupBox.Location = new System.Drawing.Point(0, 60);
      startUriGroupBox.Name = "_startUiGroupBox";
      startUriGroupBox.Size = new System.Drawing.Size(325, 60);
      startUriGroupBox.TabIndex = 4;
      startUriGroupBox.TabStop = false;
      startUriGroupBox.Text = "Scan URL";
      // 
      // _startUriTextBox
      // 
      this._startUriTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._startUriTextBox.Location = new System.Drawing.Point(11, 32);
      this._startUriTextBox.Name = "_startUriTextBox";
      this._startUriTextBox.Size = new System.Drawing.Size(308, 20);
      this._startUriTextBox.TabIndex = 2;
      this._startUriTextBox.TextChanged += new System.EventHandler(this.StartUriTextBox_TextChanged);
      // 
      // urlLabel
      // 
      urlLabel.AutoSize = true;
      urlLabel.Location = new System.Drawing.Point(8, 16);
      urlLabel.Name = "_urlLabelLabel";
      urlLabel.Size = new System.Drawing.Size(32, 13);
      urlLabel.TabIndex = 1;
      urlLabel.Text = "URL:";
      // 
      // _okButton
      // 
      this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this._okButton.Location = new System.Drawing.Point(619, 529);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 4;
      this._okButton.Text = "&OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new System.EventHandler(this.OkButton_Click);
      // 
      // _progressBar
      // 
      this._progressBar.Dock = System.Windows.Forms.DockStyle.Top;
      this._progressBar.Location = new System.Drawing.Point(9, 535);
      this._progressBar.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
      this._progressBar.Name = "_progressBar";
      this._progressBar.Size = new System.Drawing.Size(100, 13);
      this._progressBar.State = Cyotek.Windows.Forms.ProgressBarState.Normal;
      this._progressBar.TabIndex = 1;
      this._progressBar.Visible = false;
      // 
      // _analyzeButton
      // 
      this._analyzeButton.Location = new System.Drawing.Point(538, 529);
      this._analyzeButton.Name = "_analyzeButton";
      this._analyzeButton.Size = new System.Drawing.Size(75, 23);
      this._analyzeButton.TabIndex = 3;
      this._analyzeButton.Text = "&Analyze";
      this._analyzeButton.UseVisualStyleBackColor = true;
      this._analyzeButton.Click += new System.EventHandler(this.AnalyzeButton_Click);
      // 
      // _urlLabel
      // 
      this._urlLabel.AutoEllipsis = true;
      this._urlLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._urlLabel.Location = new System.Drawing.Point(115, 526);
      this._urlLabel.Name = "_urlProcessingLabel";
      this._urlLabel.Size = new System.Drawing.Size(417, 29);
      this._urlLabel.TabIndex = 2;
      this._urlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _updateTitleTimer
      // 
      this._updateTitleTimer.Tick += new System.EventHandler(this.UpdateTitleTimer_Tick);
      // 
      // _updateProjectTimer
      // 
      this._updateProjectTimer.Tick += new System.EventHandler(this.UpdateProjectTimer_Tick);
      // 
      // QuickScanDialog
      // 
      this.AcceptButton = this._okButton;
      this.AutoSaveLayout = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = _cancelButton;
      this.ClientSize = new System.Drawing.Size(784, 561);
      this.Controls.Add(layoutPanel);
      this.HelpButton = true;
      this.HelpTopic = "web-crawler/quick-scan.html";
      this.MinimizeBox = false;
      this.Name = "QuickScanDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "Quick Scan";
      optionsGroupBox.ResumeLayout(false);
      optionsGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this._maximumUrisNumericUpDown).EndInit();
      ((System.ComponentModel.ISupportInitialize)this._maximumDistanceNumericUpDown).EndInit();
      hostPanel.ResumeLayout(false);
      hostPanel.PerformLayout();
      layoutPanel.ResumeLayout(false);
      this._setupSplitContainer.Panel1.ResumeLayout(false);
      this._setupSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)this._setupSplitContainer).EndInit();
      this._setupSplitContainer.ResumeLayout(false);
      this._dataContainerPanel.ResumeLayout(false);
      this._setupOptionsGroupBox.ResumeLayout(false);
      startUriGroupBox.ResumeLayout(false);
      startUriGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    #region Instance Methods

    protected override void Dispose(bool disposing)
    {
      // The components container owns the two timers, so disposing it also disposes them.
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion
  }
}
