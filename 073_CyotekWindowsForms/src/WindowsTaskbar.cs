using System;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  /// <summary>Provides access to Windows 7 Taskbar features.</summary>
  /// <example>
  /// <code>
  /// using System;
  /// using System.Drawing;
  /// using System.Windows.Forms;
  /// using Cyotek.Win32;
  ///
  /// public partial class Form1 : Form
  /// {
  ///     private void btnProgress_Click(object sender, EventArgs e)
  ///     {
  ///         WindowsTaskbar.SetProgressState(this.Handle, ProgressBarState.Normal);
  ///     }
  ///
  ///     private void btnIcon_Click(object sender, EventArgs e)
  ///     {
  ///         IntPtr hIcon;
  ///
  ///         using (Icon icon = new Icon(this.GetType(), "Resources.Overlay.ico"))
  ///         {
  ///             hIcon = icon.Handle;
  ///             WindowsTaskbar.SetOverlayIcon(this.Handle, hIcon, "This is a description");
  ///         }
  ///     }
  /// }
  /// </code>
  /// </example>
  public static class WindowsTaskbar
  {
    #region Public Methods

    /// <summary>Sets an overlay icon on a Windows 7 Taskbar button.</summary>
    /// <param name="hwnd">The window (Taskbar button) that will receive the overlay.</param>
    /// <param name="hIcon">A handle to the icon to use as the overlay. (Note: To clear the overlay icon, call this function using NULL for this parameter.)</param>
    /// <param name="description">A pointer to a null-terminated string that contains the description for accessibility.</param>
    public static void SetOverlayIcon(IntPtr hwnd, IntPtr hIcon, string description)
    {
      // No argument checks happen here; every value goes to WindowsTaskbarInterop as given. An
      // hIcon of IntPtr.Zero clears the overlay.
      WindowsTaskbarInterop.SetOverlayIcon(hwnd, hIcon, description);
    }

    /// <summary>Sets the progress state for a window that appears in a Windows 7 Taskbar button.</summary>
    /// <param name="hwnd">The window for which the progress state will be set.</param>
    /// <param name="state">The state.</param>
    public static void SetProgressState(IntPtr hwnd, ProgressBarState state)
    {
      // The enum is passed as its int value, so the numbers in ProgressBarState must match what
      // the interop call expects.
      WindowsTaskbarInterop.SetProgressState(hwnd, (int)state);
    }

    /// <summary>Displays or updates a progress bar hosted in a Windows 7 Taskbar button to show the specific percentage completed of the full operation.</summary>
    /// <param name="hwnd">The window for which the progress value is to be set.</param>
    /// <param name="current">An application-defined value that indicates the proportion of the operation that has been completed at the time the method is called.</param>
    /// <param name="maximum">An application-defined value that specifies the value <paramref name="current" /> will have when the operation is complete.</param>
    public static void SetProgressValue(IntPtr hwnd, long current, long maximum)
    {
      // current is a share of maximum, not a percentage. For example, current 25 with maximum 200
      // fills one eighth of the bar.
      WindowsTaskbarInterop.SetProgressValue(hwnd, current, maximum);
    }

    #endregion Public Methods
  }
}
