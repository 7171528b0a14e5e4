/*
 * Extends the item contract with a file check and designer creation.
 */
namespace Cyotek.ApplicationServices
{
  using System.Windows.Forms;

  public interface ICreatableItem : IItem
  {
    #region Methods

    bool CanOpenFile(string fileName);

    Control CreateDesigner(string fileName);

    #endregion Methods
  }
}
