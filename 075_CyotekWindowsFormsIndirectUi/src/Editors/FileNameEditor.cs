/*
 * Adapts the browsable dialog editor to file paths. The text box autocompletes from the file
 * system, the browse action opens an OpenFileDialog built from the setting's title, default
 * extension and filter, and the open action shows the current path in Explorer.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  internal sealed class FileNameEditor<T> : BrowsableDialogEditor<T>
    where T : FileNameUiSetting
  {
    public FileNameEditor()
    {
      TextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
    }

    public override void Save()
    {
      FileNameUiSetting setting = Setting;

      // string.Equals is ordinal, so a path that differs only in letter case is written back.
      if (setting != null && !string.Equals(setting.Value, Value))
      {
        setting.Value = Value;
      }

      base.Save();
    }

    protected override void OnOpenClick(EventArgs e)
    {
      WindowsExplorer.OpenFileInExplorer(Value);
    }

    protected override DialogResult ShowDialog()
    {
      DialogResult result = DialogResult.Cancel;
      FileNameUiSetting setting = (FileNameUiSetting)Setting;

      using (OpenFileDialog dialog = new OpenFileDialog
      {
        Title = setting.DialogTitle,
        DefaultExt = setting.DefaultExtension,
        Filter = setting.Filter
      })
      {
        dialog.SetFileName(Value);

        result = dialog.ShowDialog();

        // Value is replaced only on OK; on Cancel the typed path is kept, and the result is
        // returned to the caller.
        if (result == DialogResult.OK)
        {
          Value = dialog.FileName;
        }
      }

      return result;
    }
  }
}
