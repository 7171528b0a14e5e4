// Small helpers the generation A shell calls (the classes are missing from the parts).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal static class ClipboardHelpers
  {
    #region Methods

    public static void CopyText(string text)
    {
      if (!string.IsNullOrEmpty(text))
      {
        Clipboard.SetText(text);
      }
    }

    #endregion
  }

  internal static class ExternalToolRunner
  {
    #region Methods

    /// <summary>
    /// Runs the tool, first asking for its arguments when the tool wants them prompted.
    /// </summary>
    public static void Run(ExternalTool tool)
    {
      string arguments;

      arguments = tool.PromptForArguments ? InputDialog.ShowInputDialog(null, "Arguments:", tool.Title, tool.Arguments) : tool.Arguments;

      if (arguments != null)
      {
        tool.Run(arguments);
      }
    }

    #endregion
  }

  internal static class RenderSupport
  {
    #region Constants

    private const int _maximumWidth = 300;

    #endregion

    #region Methods

    /// <summary>
    /// Shortens the text in its middle, with an ellipsis, until it fits the width of a menu.
    /// </summary>
    public static string TruncateByWidth(string text, Font font)
    {
      string result;
      int cut;

      result = text;
      cut = 1;

      while (result.Length > 4 && TextRenderer.MeasureText(result, font).Width > _maximumWidth && cut < text.Length - 1)
      {
        int start;

        start = (text.Length - cut) / 2;
        result = text.Substring(0, start) + "..." + text.Substring(start + cut);
        cut++;
      }

      return result;
    }

    #endregion
  }

  internal static class ServiceManagerExtensions
  {
    #region Methods

    public static bool IsDebugging(this ServiceManager serviceManager)
    {
      return Debugger.IsAttached;
    }

    public static bool IsProductionInstance(this ServiceManager serviceManager)
    {
      return !serviceManager.IsDebugging();
    }

    #endregion
  }

  internal static class StringExtensions
  {
    #region Methods

    public static string EscapeMnemonic(this string text)
    {
      return text?.Replace("&", "&&");
    }

    public static string RemoveMnemonic(this string text)
    {
      return text?.Replace("&&", "\0").Replace("&", string.Empty).Replace("\0", "&");
    }

    /// <summary>
    /// Texts set at run time may be translation keys: the translation is used when the language has one.
    /// </summary>
    public static string TranslateRunTime(this string text)
    {
      return !string.IsNullOrEmpty(text) && TranslationProvider.TryTranslate(text, out string result) ? result : text;
    }

    #endregion
  }

  public static partial class ServicesApplication
  {
    #region Methods

    private static void OnRequestHelp(object owner, string helpUrl, string helpTopic)
    {
      WindowsHelp.ShowTopic(owner as Form, helpUrl, helpTopic);
    }

    #endregion
  }
}

namespace Cyotek.Win32
{
  internal static class NativeMethods
  {
    #region Methods

    [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
    public static extern bool SetDllDirectory(string lpPathName);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    #endregion
  }

  internal static class Win32Interop
  {
    #region Methods

    public static void ActivateWindow(IntPtr handle)
    {
      NativeMethods.SetForegroundWindow(handle);
    }

    #endregion
  }
}
