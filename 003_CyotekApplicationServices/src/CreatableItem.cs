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

    #region Methods

    // The other part of this class is missing; a plain item opens no file and has no designer.
    protected virtual bool CanOpenFile(string fileName)
    {
      return false;
    }

    protected virtual Control CreateDesigner(string fileName)
    {
      return null;
    }

    #endregion Methods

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
