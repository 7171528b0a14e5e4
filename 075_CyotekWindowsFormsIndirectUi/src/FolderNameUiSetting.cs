/*
 * Describes a folder-path setting whose string value is edited by the folder name editor; ToString
 * returns the stored path, which may be null.
 */
namespace Cyotek.Windows.Forms.IndirectUi
{
  public class FolderNameUiSetting : UiSetting
  {
    #region Public Properties

    public override System.Type EditorType
    {
      get { return typeof(Editors.FolderNameEditor<FolderNameUiSetting>); }
    }

    public string Value
    {
      get { return this.GetValue<string>(); }
      set { this.SetValue(value); }
    }

    #endregion

    #region Public Methods

    public override string ToString()
    {
      return this.Value;
    }

    #endregion
  }
}
