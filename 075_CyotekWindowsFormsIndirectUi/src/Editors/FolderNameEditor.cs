/*
 * Folder-name editor whose browse dialog opens at the current value and, on OK, takes the chosen
 * path. Save copies the value into the setting only when it differs.
 */
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  /// <summary>
  /// Edits a folder name, with a browse button that opens the folder picker.
  /// </summary>
  internal sealed class FolderNameEditor<T> : BrowsableDialogEditor<T> where T : FolderNameUiSetting
  {
    #region Methods

    public override void Save()
    {
      if (this.Setting != null && !string.Equals(this.Setting.Value, this.Value))
      {
        this.Setting.Value = this.Value;
      }

      base.Save();
    }

    protected override DialogResult ShowDialog()
    {
      DialogResult result;

      using (OpenFolderDialog dialog = new OpenFolderDialog { InitialFolder = this.Value })
      {
        // Cancelling leaves Value unchanged; the result is returned to the caller.
        result = dialog.ShowDialog(this);

        if (result == DialogResult.OK)
        {
          this.Value = dialog.SelectedPath;
        }
      }

      return result;
    }

    #endregion Methods
  }
}
