/*
 * Saves a copy of the active document through SaveDocumentCommand with SaveCopyAs. It refuses a
 * target file name that is the same as the document's own path.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class SaveDocumentCopyCommand : SaveDocumentCommand
  {
    #region Constructors

    public SaveDocumentCopyCommand(IApplication application)
      : base(application, "SaveDocumentCopy", true, SaveOption.SaveCopyAs)
    {
      this.Accelerator = 'y';
    }

    #endregion

    #region Overridden Methods

    protected override bool ValidateFileName(string fileName)
    {
      bool result;

      result = base.ValidateFileName(fileName);
      
      // The comparison ignores case, so "C:\Docs\a.txt" matches "c:\docs\A.TXT". On a match the
      // user is warned and the result is false, even if the base check passed.
      if (string.Equals(fileName, this.Application.ActiveDocument.FullPath, StringComparison.InvariantCultureIgnoreCase))
      {
        MessageWindow.Show("SaveDocumentCopy.Prompt", "SaveDocumentCopy.Title", MessageBoxIcon.Warning);
        result = false;
      }

      return result;
    }

    #endregion
  }
}
