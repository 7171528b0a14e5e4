/*
 * Exposes the shell's small system image list. It fetches the list handle through SHGetFileInfo
 * and attaches it to a TreeView or ListView by sending the control its set-image-list message. It
 * also extracts single entries as managed Icon objects. Extracted icons are kept in a static
 * dictionary keyed by image index, so repeated lookups return the same Icon instance. A private
 * exit handler disposes and removes every cached icon when the application exits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.Win32;
using static Cyotek.Win32.NativeConstants;
using static Cyotek.Win32.NativeMethods;
using static Cyotek.Win32.NativeStructs;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Provides access to the shell system image list.
  /// </summary>
  public static class SystemImageList
  {
    #region Static Fields

    /// <summary>
    /// Icons built by GetIcon, keyed by system image index. The cache owns these instances and
    /// ExitHandler disposes them, so a returned icon stays shared with every other caller asking
    /// for the same index.
    /// </summary>
    private static readonly IDictionary<int, Icon> _cache;

    #endregion

    #region Constructors

    static SystemImageList()
    {
      _cache = new Dictionary<int, Icon>();
      // Registered once, when the class is first used, so the cache is emptied when
      // Application.ApplicationExit fires.
      Application.ApplicationExit += ExitHandler.Instance.OnApplicationExit;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Assigns the system image list to the specified ListView control.
    /// </summary>
    /// <param name="control">The ListView control.</param>
    /// <exception cref="ArgumentException">An error occurred setting the image list.</exception>
    public static void AssignImageListToListView(ListView control)
    {
      AssignImageList(control);
    }

    /// <summary>
    /// Assigns the system image list to the specified TreeView control.
    /// </summary>
    /// <param name="control">The TreeView control.</param>
    /// <exception cref="ArgumentException">An error occurred setting the image list.</exception>
    public static void AssignImageListToTreeView(TreeView control)
    {
      AssignImageList(control);
    }


    /// <summary>
    /// Returns the icon at imageIndex, building and caching it on first request. If the image list
    /// yields no icon handle, null is returned and nothing is cached, so a later call for that
    /// index tries again.
    /// </summary>
    public static Icon GetIcon(int imageIndex)
    {
      Icon result;

      if (!_cache.ContainsKey(imageIndex))
      {
        Icon icon;
        Icon temp;

        result = null;
        icon = null;
        temp = null;

        try
        {
          IntPtr hIcon = ImageList_GetIcon(GetSystemImageListHandle(), imageIndex, ILD.ILD_TRANSPARENT);

          if (hIcon != IntPtr.Zero)
          {
            try
            {
              // Icon.FromHandle wraps hIcon without owning it. The copy made next is a separate
              // icon, so the finally block can dispose the wrapper and destroy the native handle
              // while the cached copy stays usable.
              icon = Icon.FromHandle(hIcon);
              temp = new Icon(icon, icon.Size);
              _cache[imageIndex] = temp;
            }
            finally
            {
              icon.Dispose();
              DestroyIcon(hIcon);
            }
          }

          result = temp;
        }
        catch (Exception)
        {
          if (temp != null)
          {
            temp.Dispose();
          }

          throw;
        }
      }
      else
      {
        result = _cache[imageIndex];
      }

      return result;
    }

    #endregion

    /// <summary>
    /// Asks SHGetFileInfo about a .txt name. SHGFI_USEFILEATTRIBUTES means no such file has to
    /// exist. With SHGFI_SYSICONINDEX the return value is the handle of the system image list, and
    /// SHGFI_SMALLICON selects the small-icon list.
    /// </summary>
    public static IntPtr GetSystemImageListHandle()
    {
      SHFILEINFO shfi = new SHFILEINFO();

      SHGFI dwFlags = SHGFI.SHGFI_USEFILEATTRIBUTES | SHGFI.SHGFI_SYSICONINDEX | SHGFI.SHGFI_SMALLICON;

      return SHGetFileInfo(@".txt", FILE_ATTRIBUTE.FILE_ATTRIBUTE_NORMAL, ref shfi, (uint)Marshal.SizeOf(shfi), dwFlags);
    }

    #region Private Member Declarations

    private static void AssignImageList(Control control)
    {
      Control c = control;
      IntPtr handle = control.Handle;

      IntPtr ptr = GetSystemImageListHandle();

      HandleRef hr = new HandleRef(c, handle);
      IntPtr errCode;

      // A TreeView gets the list as its normal image list, while a ListView gets it as its small
      // image list, so it appears in the views that use small icons.
      if (control is TreeView)
      {
        errCode = NativeMethods.SendMessage(hr, (int)TVM.TVM_SETIMAGELIST, (int)TVSIL.TVSIL_NORMAL, ptr);
      }
      else if (control is ListView)
      {
        errCode = NativeMethods.SendMessage(hr, (int)LVM.LVM_SETIMAGELIST, (int)LVSIL.LVSIL_SMALL, ptr);
      }
      else
      {
        throw new ArgumentException("Control must be a valid TreeView or ListView");
      }

      if (errCode != IntPtr.Zero)
      {
        // An error has occured, throw HRESULT exception
        Marshal.ThrowExceptionForHR(errCode.ToInt32());
      }
    }

    #endregion

    [Serializable]
    private sealed class ExitHandler
    {
      public static readonly ExitHandler Instance = new ExitHandler();

      public ExitHandler()
      {
      }

      internal void OnApplicationExit(object sender, EventArgs e)
      {
        // Keys are copied into a new list first, because removing entries from the dictionary
        // while enumerating its own key collection would invalidate the enumerator.
        using (IEnumerator<int> enumerator = new List<int>(SystemImageList._cache.Keys).GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            int current = enumerator.Current;
            Icon icon = SystemImageList._cache[current];
            icon.Dispose();
            SystemImageList._cache.Remove(current);
          }
        }
      }
    }
  }
}
