using System.Drawing;
using System.Windows.Forms;
using Cyotek.Web.Crawler.Ui;
using Cyotek.Web.Crawler.Ui.Design;

namespace Cyotek.WebCopy.Wizards.Pages
{
  /// <summary>
  /// New Project Wizard page for where the copy is saved: the save folder and the folder options.
  /// </summary>
  public class NewProjectWizardLocalPage : NewProjectWizardPage
  {
    #region Fields

    private FolderOptionsEditor _editor;

    #endregion

    #region Constructors

    public NewProjectWizardLocalPage()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    public override string StepText => Resources.LocalStepText;

    /// <summary>
    /// The folder is written to the project before it is checked, as the validators work on the project.
    /// </summary>
    protected override bool CanMoveNext
    {
      get
      {
        _editor.WriteSettings();

        return WebCrawlerUiHelpers.ValidateProjectProperties(this.Project, ValidationLevels.Folder);
      }
    }

    #endregion

    #region Methods

    protected override void OnInitialize()
    {
      base.OnInitialize();

      _editor.SettingsObject = this.Project;
    }

    protected override void OnMoveInto()
    {
      _editor.ReadSettings();

      base.OnMoveInto();
    }

    protected override void OnMoveNext()
    {
      _editor.WriteSettings();

      base.OnMoveNext();
    }

    private void InitializeComponent()
    {
      _editor = new FolderOptionsEditor();
      this.SuspendLayout();
      //
      // _editor
      //
      _editor.Dock = DockStyle.Fill;
      _editor.Name = "_editor";
      _editor.TabIndex = 0;
      //
      // NewProjectWizardLocalPage
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(_editor);
      this.Name = "NewProjectWizardLocalPage";
      this.Size = new Size(587, 254);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
