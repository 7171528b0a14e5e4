/*
 * Halts a navigation that is in progress in the active navigator window. It is enabled only while
 * IsNavigating is true, and it calls UpdateState on both Navigating and Navigated, so it turns on
 * as a load begins and off once it completes.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class NavigateStopDocumentCommand : NavigatorDocumentCommand
  {
    #region  Public Constructors 

    public NavigateStopDocumentCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5154))
    {
      this.SmallImageName = StringResourceLoader.LookupString(5325);
    }

    #endregion Public Constructors

    #region  Protected Properties 

    protected override bool ShouldEnable
    {
      get
      {
        INavigator navigator;

        navigator = this.Navigator;

        return navigator != null && navigator.IsNavigating;
      }
    }

    #endregion  Protected Properties 

    #region  Methods 

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // Execute relies on ShouldEnable having confirmed that Navigator is non-null.
      this.Navigator.Stop();
    }

    protected override void OnNavigated(UriNavigationEventArgs e)
    {
      this.UpdateState();
    }

    protected override void OnNavigating(UriNavigationCancelEventArgs e)
    {
      this.UpdateState();
    }

    #endregion
  }
}
