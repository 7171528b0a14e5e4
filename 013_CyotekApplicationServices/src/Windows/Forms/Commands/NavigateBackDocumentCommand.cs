/*
 * Moves the active navigator window one step back in its history through
 * IHistoryNavigator.Navigate. The command is enabled only while the attached navigator reports
 * CanGoBack, and the base class re-checks this when the history state changes.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class NavigateBackDocumentCommand : NavigatorDocumentCommand
  {
    #region  Public Constructors 

    public NavigateBackDocumentCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5601))
    {
      this.SmallImageName = StringResourceLoader.LookupString(5506);
    }

    #endregion Public Constructors

    #region  Protected Properties 

    protected override bool ShouldEnable
    {
      get
      {
        IHistoryNavigator navigator;

        navigator = (IHistoryNavigator)this.Navigator;

        // A null navigator means the active window is not a navigator, so the command stays
        // disabled.
        return navigator != null && navigator.CanGoBack;
      }
    }

    #endregion  Protected Properties 

    #region  Methods 

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      ((IHistoryNavigator)this.Navigator).Navigate(NavigationDirection.Back);
    }

    #endregion
  }
}
