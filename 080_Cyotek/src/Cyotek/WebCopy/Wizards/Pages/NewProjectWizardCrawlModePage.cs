using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Wizard;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui;
using Cyotek.Web.Crawler.Ui.Design;

namespace Cyotek.WebCopy.Wizards.Pages;

/// <summary>
/// Provides the New Project Wizard crawling mode capabilities.
/// </summary>
public class NewProjectWizardCrawlModePage : NewProjectWizardPage
{
  #region Fields

  private IContainer _components;

  private CrawlModeEditor _editor;

  #endregion

  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="NewProjectWizardCrawlModePage"/> class.
  /// </summary>
  public NewProjectWizardCrawlModePage()
    => InitializeComponent();

  #endregion

  #region Properties

  /// <summary>
  /// Gets the display text for this wizard step.
  /// </summary>
  /// <value>
  /// The step text.
  /// </value>
  public override string StepText => Resources.NPWCMP_Step_Text_Crawling;

  #endregion

  #region Methods

  /// <inheritdoc />
  protected override void OnInitialize()
  {
    base.OnInitialize();
  }

  /// <summary>
  /// When overridden in a derived class, performs common actions needed to move onto the next page in the wizard, when
  /// the next page has been selected.
  /// </summary>
  protected override void OnMoveInto()
  {
    WebCrawlerProject project;

    project = this.Project;
    // Loaded on every entry rather than once, so values changed since the last visit always show
    // up here.
    _editor.CrawlMode = project.CrawlMode;
    _editor.ScanDepth = project.ScanDepth;
    _editor.MaximumDistance = project.MaximumDistance;

    base.OnMoveInto();
  }

  /// <summary>
  /// Called after a control has moved onto the next page in the wizard.
  /// </summary>
  protected override void OnMoveNext()
  {
    WebCrawlerProject project;

    project = this.Project;
    // All three values are copied back together before the base call, so later pages see the
    // edited crawl mode, depth and distance.
    project.CrawlMode = _editor.CrawlMode;
    project.ScanDepth = _editor.ScanDepth;
    project.MaximumDistance = _editor.MaximumDistance;

    base.OnMoveNext();
  }

  /// <summary>
  /// Releases the unmanaged resources used by the <see cref="NewProjectWizardCrawlModePage"/> which optionally releases
  /// the managed resources.
  /// </summary>
  /// <param name="disposing">
  /// <see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only
  /// unmanaged resources.
  /// </param>
  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      // Null when no designer components were created, hence the conditional call.
      _components?.Dispose();
    }

    base.Dispose(disposing);
  }

  /// <summary>
  /// Initializes this instance.
  /// </summary>
  private void InitializeComponent()
  {
    _editor = new CrawlModeEditor();
    this.SuspendLayout();
    //
    // _editor
    //
    this._editor.Dock = DockStyle.Fill;
    this._editor.Location = new Point(0, 0);
    this._editor.Name = "_editor";
    this._editor.Size = new Size(614, 371);
    this._editor.TabIndex = 0;
    //
    // Controls
    // 
    this.AutoScaleDimensions = new SizeF(6F, 13F);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.Controls.Add(this._editor);
    this.Name = "NewProjectWizardCrawlModePage";
    this.Size = new Size(614, 371);

    this.ResumeLayout(false);
  }

  #endregion
}
