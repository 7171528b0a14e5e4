/*
 * Marks anything that owns a settable list of command bar items, which lets both bars and items
 * hold nested entries.
 */
namespace Cyotek.ApplicationServices
{
  public interface ICommandBarItemsHost
  {
    #region  Properties

    ICommandBarItems Items { get; set; }
    #endregion
  }
}
