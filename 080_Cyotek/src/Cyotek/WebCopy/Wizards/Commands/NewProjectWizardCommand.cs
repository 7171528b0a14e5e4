/*
 * Defines a command that runs a seven-page wizard to build a new WebCopyProject and opens that
 * project in the application when the wizard is confirmed. The project is put into the wizard's
 * shared Values dictionary before any page is added, so the pages work on that one object. After
 * OK, a boolean flag read from the same dictionary decides whether a second named command runs
 * next.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms.Wizard;
using Cyotek.WebCopy.ApplicationServices;
using Cyotek.WebCopy.Wizards.Pages;
using Cyotek.Windows.Forms;

namespace Cyotek.WebCopy.Wizards.Commands
{
  [AutoLoad]
  public class NewProjectWizardCommand : CommandBase
  {
    #region Constructors

    public NewProjectWizardCommand()
      : base("NewProjectWizard")
    {
      this.Text = "New Project Wizard";
      // Bound to Ctrl+N.
      this.ShortcutKeys = Keys.N | Keys.Control;
      this.SmallImageName = "WebCopyNew";
    }

    #endregion

    #region CommandBase Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (WizardForm wizard = new WizardForm())
      {
        wizard.Size = new Size(740, 500);
        wizard.Text = "New Download Project";
        wizard.ShowTitle = true;
        wizard.ShowSteps = false;

        WebCopyProject project = new WebCopyProject();

        // The same instance is later passed to OpenFile, so whatever the pages set through Values
        // is what gets opened.
        wizard.Values.Add(LocalizedText.gb(7533), project);

        wizard.AddWizardPage<NewProjectWizardUriListPage>();
        wizard.AddWizardPage<NewProjectWizardLocalPage>();
        wizard.AddWizardPage<NewProjectWizardCrawlModePage>();
        wizard.AddWizardPage<NewProjectWizardFileTypesPage>();
        wizard.AddWizardPage<NewProjectWizardExclusionsPage>();
        wizard.AddWizardPage<NewProjectWizardBrowserPage>();
        wizard.AddWizardPage<NewProjectWizardSummaryPage>();

        // On any result other than OK, nothing is opened and the project is dropped when the form
        // is disposed.
        if (wizard.ShowDialog() == DialogResult.OK)
        {
          IWebCopyApplication application;

          application = (IWebCopyApplication)ServiceManager.Current.GetService<IApplication>();

          application.OpenFile(project);
          application.StatusText = string.Empty;

          // The stored value is unboxed directly, so it must be a bool under that key.
          if ((bool)wizard.Values[LocalizedText.gb(7516)])
          {
            ServiceManager.Current.CommandManager[LocalizedText.gb(7541)].Execute(CommandSource.Other, Array.Empty<object>());
          }
        }
      }
    }

    #endregion

  }
}
