/*
 * Opens a dialog for editing the application's external tools, and reloads the tools list only
 * when the dialog reports success.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public class ExternalToolsConfigurationCommand : CommandBase
  {
    #region Constructors

    public ExternalToolsConfigurationCommand()
      : base(CommandNames.ExternalToolsConfiguration)
    {
      this.Text = TranslationProvider.Translate(TranslationIds.ExternalToolsConfigurationCommand, 'e');
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The using block disposes the dialog on every exit path, including when Run throws.
      using (var dialog = new ExternalToolsDialog(this.Application.Tools))
      {
        // Tools.Load is called only when Run returns true; any other result skips the reload.
        if (dialog.Run())
        {
          this.Application.Tools.Load();
        }
      }
    }

    #endregion
  }
}
