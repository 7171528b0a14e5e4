/*
 * Steps the active window's history back by one. The command is enabled only while the current
 * navigator reports that it can go back.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class HistoryBackDocumentCommand : NavigatorDocumentCommand
  {
    #region  Constructors

    public HistoryBackDocumentCommand(IApplication application)
      : base(application, "HistoryBackDocumentCommand_Text")
    {
      this.SmallImageName = "HistoryBackDocumentCommand";
    }

    #endregion

    #region  Properties

    protected override bool ShouldEnable
    {
      get
      {
        IHistoryNavigator navigator;
        bool result;

        // A null Navigator passes the cast and disables the command. A navigator that does not
        // implement IHistoryNavigator makes the cast throw.
        navigator = (IHistoryNavigator)this.Navigator;
        if (navigator == null)
        {
          return false;
        }

        result = navigator.CanGoBack;

        return result;
      }
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      ((IHistoryNavigator)this.Navigator).Navigate(NavigationDirection.Back);
    }

    #endregion
  }
}
