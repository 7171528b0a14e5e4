using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Image keys of the shared image list.</summary>
  internal static class ArtKeys
  {
    internal static class General
    {
      public const string Filter = "Filter";
    }
  }

  /// <summary>Status bar label of the crawler windows; its default text is shown when nothing else is.</summary>
  internal class CyotekToolStripStatusLabel : ToolStripStatusLabel
  {
    public const string DefaultStatusText = "Ready";
  }

  internal static class FormCollectionExtensions
  {
    public static T Find<T>(this System.Windows.Forms.FormCollection forms, Func<T, bool> predicate)
      where T : System.Windows.Forms.Form
    {
      return forms.OfType<T>().FirstOrDefault(predicate);
    }
  }

  /// <summary>Windows messages the address box forwards to its inner text box.</summary>
  internal static class NativeConstants
  {
    public enum WM
    {
      LBUTTONDOWN = 0x0201,

      RBUTTONDOWN = 0x0204,

      CONTEXTMENU = 0x007B
    }
  }

  internal static class NativeMethods
  {
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
  }
}
