/*
 * Shows the welcome dialog, passing the main form's welcome help topic and sample file whenever
 * that form is an ApplicationForm.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class HelpWelcomeDialogCommand : CommandBase
  {
    #region Constructors

    public HelpWelcomeDialogCommand()
      : base(CommandNames.HelpWelcomeDialog)
    {
      this.Text = TranslationProvider.Translate(TranslationIds.WelcomeDialogText, 'w');
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      ApplicationForm form;

      // The as cast yields null for any other main form type, and that null selects the
      // parameterless WelcomeDialog constructor below.
      form = ServiceManager.Current.Application.MainForm as ApplicationForm;

      using (WelcomeDialog dialog = form == null ? new WelcomeDialog() : new WelcomeDialog(form.WelcomeHelpTopic, form.WelcomeSampleFile))
      {
        dialog.Run();
      }
    }

    #endregion
  }
}
