namespace Cyotek.ApplicationServices
{
  using System.Windows.Forms;

  public partial class CreatableItem : ItemBase, ICreatableItem
  {
    #region Constructors

    public CreatableItem()
    {
    }

    #endregion Constructors

    #region ICreatableItem Members

    /// <summary>
    /// Explicit implementation forwards to the partial class's own CanOpenFile and CreateDesigner,
    /// which are defined in another part.
    /// </summary>
    bool ICreatableItem.CanOpenFile(string fileName)
    {
      return this.CanOpenFile(fileName);
    }

    Control ICreatableItem.CreateDesigner(string fileName)
    {
      return this.CreateDesigner(fileName);
    }

    #endregion ICreatableItem Members
  }
}
