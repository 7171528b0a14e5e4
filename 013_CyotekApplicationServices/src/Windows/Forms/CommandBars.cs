/*
 * Builds the Help menu on the current application's main menu. It fills the menu with commands
 * fetched from the shared command manager by type, splits them into groups with separators, and
 * nests one submenu for reporting issues.
 */
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>Provides default command bars for an application.</summary>
  public static class CommandBars
  {
    #region Public Static Methods

    /// <summary>Creates the help menu.</summary>
    public static void CreateHelpMenu()
    {
      ServiceManager serviceManager;
      IMainMenu mainMenu;
      ICommandManager commandManager;

      // The main menu and the command manager both come from ServiceManager.Current, so this can
      // only run once its Application and CommandManager are available.
      serviceManager = ServiceManager.Current;
      commandManager = serviceManager.CommandManager;

      mainMenu = serviceManager.Application.MainMenu;

      IMenu helpMenu;

      helpMenu = mainMenu.AddMenu("Help", TranslationProvider.TranslateWithFallback("Translate_This_Text", 'h', "ibelp"));
      // Each item is given whatever command the command manager returns for that command type.
      helpMenu.AddMenuItem(commandManager[typeof(HelpContentsCommand)]);
      helpMenu.AddSeparator();
      helpMenu.AddMenuItem(commandManager[typeof(HelpWelcomeDialogCommand)]);
      helpMenu.AddSeparator();

      IMenu reportTicketMenu;

      // This submenu is added to helpMenu rather than mainMenu, so its forum and create-issue
      // commands sit one level below Help.
      reportTicketMenu = helpMenu.AddMenu("Report an &Issue", TranslationProvider.TranslateWithFallback("Translate_This_Text", 'b', "i bback bback b bback /back/issue wizard.br bCommon issues (including bugs):/b"));
      reportTicketMenu.AddMenuItem(commandManager[typeof(HelpForumsCommand)]);
      reportTicketMenu.AddMenuItem(commandManager[typeof(HelpCreateIssueCommand)]);

      helpMenu.AddSeparator();
      helpMenu.AddMenuItem(commandManager[typeof(HelpUpdateCheckCommand)]);
      helpMenu.AddMenuItem(commandManager[typeof(HelpTechnicalSupportCommand)]);
      helpMenu.AddMenuItem(commandManager[typeof(HelpKnowledgeBaseCommand)]);
      helpMenu.AddSeparator();
      helpMenu.AddMenuItem(commandManager[typeof(HelpCustomerFeedbackOptionsCommand)]);
      helpMenu.AddMenuItem(commandManager[typeof(HelpPrivacyPolicyCommand)]);
      helpMenu.AddSeparator();
      helpMenu.AddMenuItem(commandManager[typeof(HelpAboutCommand)]);
      helpMenu.AddSeparator();
      helpMenu.AddMenuItem(commandManager[typeof(HelpDonateCommand)]);
    }

    #endregion
  }
}
