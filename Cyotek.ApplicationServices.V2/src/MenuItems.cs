namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The items of the main menu, looked up by name.
  /// </summary>
  public interface IMenuItems : IComponentCollection<ICommandBarItem>
  {
  }

  /// <summary>
  /// Names of the standard menus the menu manager adds to the main menu.
  /// </summary>
  public static class KnownMenuItems
  {
    #region Constants

    public const string Help = "&Help";

    #endregion
  }
}
