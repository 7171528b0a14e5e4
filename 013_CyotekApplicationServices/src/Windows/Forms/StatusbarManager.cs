/*
 * Adds the application's default status bar items: a status label that is off by default and a
 * vertical separator that starts hidden.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  #region Classes

  public class StatusbarManager : CommandBarManager
  {
    #region Constructors

    public StatusbarManager(IApplication application)
      : base(application)
    {
    }

    #endregion

    #region Public Methods

    public override void Initialize()
    {
      ICommandBarItems statusItems;

      statusItems = this.Application.StatusItems;

      // note: we don't track status label here

      ((IVisualComponent)statusItems.Add(CommandIds.StatusLabel, string.Empty)).BehaviorOptions = VisualComponentBehavior.DefaultsToOff;
      ((IVisualComponent)statusItems.Add(CommandBarItemType.VerticalSeparator, CommandIds.StatusSeparator)).State = VisualComponentState.Hidden;
    }

    #endregion
  }

  #endregion
}
