/*
 * Design-time editor that makes a file-name property's picker accept only existing .avi files.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.Design
{
  public class AviFileNameEditor : FileNameEditor
  {
    #region Overridden Methods

    protected override void InitializeDialog(OpenFileDialog openFileDialog)
    {
      // Base setup runs first, so the assignments below override any filter or title it sets.
      base.InitializeDialog(openFileDialog);

      openFileDialog.Filter = "Avi files (*.avi)|*.avi";
      openFileDialog.Title = "Select avi file";
      openFileDialog.DefaultExt = ".avi";
      openFileDialog.CheckFileExists = true;
      openFileDialog.DereferenceLinks = true;
    }

    #endregion
  }
}
