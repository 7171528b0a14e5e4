/*
 * Shows a folder picker and stores the chosen folder in SelectedPath. When OS.IsVistaOrGreater
 * holds, ShowDialog tries the COM file-open dialog in folder-picking mode. It falls back to the
 * WinForms FolderBrowserDialog if that check fails or the COM path throws. The COM path uses
 * Title, InitialFolder and DefaultFolder, while the fallback uses only Title and DefaultFolder.
 * Set these properties before calling ShowDialog; SelectedPath changes only when a dialog returns
 * OK.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;
using Cyotek.IO;
using Cyotek.Win32;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace Cyotek.Windows.Forms
{
  public class OpenFolderDialog : IDisposable
  {
    #region Fields

    private string _defaultFolder;

    private string _initialFolder;

    private string _selectedPath;

    private string _title;

    #endregion Fields

    #region Constructors

    public OpenFolderDialog()
    {
      // Starts at the user's Personal folder, so BrowseForFolder keeps this default when given a
      // null or empty defaultFolder.
      _defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
    }

    #endregion Constructors

    #region Publics

    public static string BrowseForFolder(string title, string defaultFolder)
    {
      return OpenFolderDialog.BrowseForFolder(Form.ActiveForm, title, defaultFolder);
    }

    /// <summary>
    /// Returns null rather than an empty string when the user cancels, so callers can test for
    /// null.
    /// </summary>
    public static string BrowseForFolder(IWin32Window owner, string title, string defaultFolder)
    {
      using (OpenFolderDialog dialog = new OpenFolderDialog())
      {
        if (!string.IsNullOrEmpty(defaultFolder))
        {
          dialog.DefaultFolder = defaultFolder;
        }

        dialog.Title = title;

        if (dialog.ShowDialog(owner) == DialogResult.OK)
        {
          return dialog.SelectedPath;
        }
      }

      return null;
    }

    public string DefaultFolder
    {
      get { return _defaultFolder; }
      set { _defaultFolder = value; }
    }

    public string InitialFolder
    {
      get { return _initialFolder; }
      set { _initialFolder = value; }
    }

    public string SelectedPath
    {
      get { return _selectedPath; }
      protected set { _selectedPath = value; }
    }

    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }

    public DialogResult ShowDialog()
    {
      // Form.ActiveForm may be null when no form of the application is active; ShowDialogNew then
      // passes IntPtr.Zero and the dialog has no owner.
      return this.ShowDialog(Form.ActiveForm);
    }

    public DialogResult ShowDialog(IWin32Window owner)
    {
      DialogResult result;

      if (OS.IsVistaOrGreater)
      {
        try
        {
          result = this.ShowDialogNew(owner);
        }
        catch (Exception ex)
        {
          // If the COM dialog fails, the exception is passed to ExceptionManager and the user
          // still gets the older browser instead of an error.
          ExceptionManager.SendException(ex, false);
          result = this.ShowDialogOld(owner);
        }
      }
      else
      {
        result = this.ShowDialogOld(owner);
      }

      return result;
    }

    #endregion Publics

    #region Implementation of IDisposable

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion Implementation of IDisposable

    #region Privates

    private void SetFileNameFromShellItem(IFileDialog dlg, string path, Action<IFileDialog, IShellItem> setFunc)
    {
      // Null, relative or invalid paths are skipped silently, leaving the dialog's own starting
      // folder. A non-zero HRESULT from SHCreateItemFromParsingName is skipped the same way.
      if (Cyotek.IO.Path.IsValidFullPath(path))
      {
        IShellItem item;
        Guid guid = new Guid("{43826d1e-e718-42ee-bc55-a1e261c37bfe}"); // Required GUID - IShellItem
        if (NativeMethods.SHCreateItemFromParsingName(path, IntPtr.Zero, ref guid, out item) == 0)
        {
          setFunc(dlg, item);
        }
      }
    }

    private void SetOptions(IFileDialog dialog)
    {
      dialog.GetOptions(out NativeConstants.FOS options);
      // Existing options are kept and these are added: pick folders rather than files, allow only
      // file-system locations, skip validation and test file creation, and don't add the choice to
      // the recent list.
      options |= NativeConstants.FOS.FOS_PICKFOLDERS | NativeConstants.FOS.FOS_FORCEFILESYSTEM | NativeConstants.FOS.FOS_NOVALIDATE | NativeConstants.FOS.FOS_NOTESTFILECREATE | NativeConstants.FOS.FOS_DONTADDTORECENT;
      dialog.SetOptions(options);
    }

    private DialogResult ShowDialogOld(IWin32Window owner)
    {
      DialogResult result;

      using (FolderBrowserDialog dialog = new FolderBrowserDialog())
      {
        dialog.ShowNewFolderButton = true;

        if (!string.IsNullOrEmpty(_title))
        {
          dialog.Description = _title;
        }

        // Only a valid full path is preset; otherwise the browser opens at its own default.
        if (Cyotek.IO.Path.IsValidFullPath(_defaultFolder))
        {
          dialog.SelectedPath = _defaultFolder;
        }

        result = dialog.ShowDialog(owner);

        if (result == DialogResult.OK)
        {
          _selectedPath = dialog.SelectedPath;
        }
      }

      return result;
    }

    private DialogResult ShowDialogNew(IWin32Window owner)
    {
      DialogResult result;
      IFileDialog dlg = null;

      result = DialogResult.Cancel;

      dlg = (IFileDialog)new FileOpenDialog();

      this.SetOptions(dlg);

      if (!string.IsNullOrEmpty(_title))
      {
        dlg.SetTitle(_title);
      }

      // SetFolder forces the folder first shown, while SetDefaultFolder applies only when the
      // dialog has no remembered folder of its own.
      this.SetFileNameFromShellItem(dlg, this.InitialFolder, (d, item) => d.SetFolder(item));
      this.SetFileNameFromShellItem(dlg, this.DefaultFolder, (d, item) => d.SetDefaultFolder(item));

      // Show returns an HRESULT: zero means the user confirmed, while cancel or failure gives
      // non-zero and leaves result as Cancel.
      if ((owner != null ? (int)dlg.Show(owner.Handle) : (int)dlg.Show(IntPtr.Zero)) == 0)
      {
        // User didn't cancel dialog
        if (dlg.GetResult(out IShellItem item) == 0)
        {
          // SIGDN_FILESYSPATH asks for a plain file-system path; an item without one fails here
          // and the method reports Cancel.
          if (item.GetDisplayName(NativeConstants.SIGDN.SIGDN_FILESYSPATH, out IntPtr path) == 0)
          {
            if (path != IntPtr.Zero)
            {
              try
              {
                _selectedPath = Marshal.PtrToStringAuto(path);
                result = DialogResult.OK;
              }
              finally
              {
                // GetDisplayName allocates the string with the COM task allocator, so it is freed
                // here even if the conversion throws.
                Marshal.FreeCoTaskMem(path);
              }
            }
          }
        }
      }

      return result;
    }

    #endregion Privates
  }
}
