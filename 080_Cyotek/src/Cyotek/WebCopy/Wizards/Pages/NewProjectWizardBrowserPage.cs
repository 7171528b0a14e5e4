using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Wizard;
using Cyotek.Web.Crawler.Ui;
using Cyotek.Web.Crawler.Ui.Design;

namespace Cyotek.WebCopy.Wizards.Pages;

/// <summary>
/// Provides the New Project Wizard browser capabilities.
/// </summary>
public class NewProjectWizardBrowserPage : NewProjectWizardPage
{
  #region Fields

  private IContainer _components;

  private BrowserSettingsEditor _editor;

  #endregion

  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="NewProjectWizardBrowserPage"/> class.
  /// </summary>
  public NewProjectWizardBrowserPage()
    => InitializeComponent();

  #endregion

  #region Properties

  /// <summary>
  /// Gets the display text for this wizard step.
  /// </summary>
  /// <value>
  /// The step text.
  /// </value>
  public override string StepText => Resources.NPWBP_Step_Text_Browser;

  #endregion

  #region Methods

  /// <inheritdoc />
  protected override void OnInitialize()
  {
    // The base runs first so Project is in place before the editor binds to it.
    base.OnInitialize();

    // The editor reads from and writes back to the project itself, so no copy is kept on this
    // page.
    _editor.SettingsObject = Project;
    _editor.ReadSettings();
  }

  /// <summary>
  /// Called after a control has moved onto the next page in the wizard.
  /// </summary>
  protected override void OnMoveNext()
  {
    // Settings are written before the base call so the project is current when the wizard moves
    // on; leaving by other routes writes nothing.
    _editor.WriteSettings();
    base.OnMoveNext();
  }

  /// <summary>
  /// Releases the unmanaged resources used by the <see cref="NewProjectWizardBrowserPage"/> which optionally releases the
  /// managed resources.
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
    _editor = new BrowserSettingsEditor();
    this.SuspendLayout();
    //
    // _editor
    //
    this._editor.Dock = DockStyle.Fill;
    this._editor.Location = new Point(0, 0);
    this._editor.Name = "_editor";
    this._editor.Size = new Size(511, 291);
    this._editor.TabIndex = 1;
    //
    // Controls
    // 
    this.AutoScaleDimensions = new SizeF(6F, 13F);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.Controls.Add(this._editor);
    this.Name = "NewProjectWizard_CrawlModePage";
    this.Size = new Size(511, 291);

    this.ResumeLayout(false);
  }

  #endregion
}
