using System;
using System.IO;
using System.Windows.Forms;
using Cyotek.Web;

namespace Cyotek.Windows.Forms
{
  /// <summary>Helper methods for working with Windows Help files</summary>
  public static class WindowsHelp
  {
    #region Private Fields

    /// <summary>
    /// The help URL
    /// </summary>
    private static string _helpUrl;

    #endregion Private Fields

    #region Public Properties

    /// <summary>Gets or sets the default help URL.</summary>
    /// <value>The default help URL.</value>
    /// <remarks>If this property is not explicitly set, a help file matching the name
    /// of the current executable in the current folder will be assumed.</remarks>
    public static string HelpUrl
    {
      // The default is computed on the first read and then cached. Assigning null makes the next
      // read rebuild it, for example C:\App\Tool.exe becomes C:\App\Tool.chm.
      get { return _helpUrl ?? (_helpUrl = System.IO.Path.ChangeExtension(Application.ExecutablePath, ".chm")); }
      set { _helpUrl = value; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <overloads>
    ///   <summary>Shows the specified topic using the Windows Help viewer.</summary>
    /// </overloads>
    /// <summary>Shows the specified topic using the Windows Help viewer.</summary>
    /// <param name="owner">The <see cref="Form" /> instance to act as the owner for any help window.</param>
    /// <param name="helpTopic">The help topic.</param>
    /// <remarks>
    /// <para>This method wraps the <see cref="Help.ShowHelp(Control, string)"/> call. If no help topic is specified, then the Table of Contents will be displayed instead.</para>
    /// </remarks>
    public static void ShowTopic(Form owner, string helpTopic)
    {
      ShowTopic(owner, HelpUrl, helpTopic);
    }

    /// <summary>Shows the specific topic using the Windows Help viewer.</summary>
    /// <param name="owner">The <see cref="Form" /> instance to act as the owner for any help window.</param>
    /// <param name="helpUrl">The URL or path to the help file.</param>
    /// <param name="helpTopic">The help topic.</param>
    /// <remarks>
    /// <para>This method wraps the <see cref="Help.ShowHelp(Control, string)"/> call. If no help topic is specified, then the Table of Contents will be displayed instead.</para>
    /// </remarks>
    public static void ShowTopic(Form owner, string helpUrl, string helpTopic)
    {
      // Only null falls back to HelpUrl. An empty string is kept and reaches the "no help" warning
      // below.
      if (helpUrl == null)
      {
        helpUrl = HelpUrl;
      }

      if (string.IsNullOrEmpty(helpUrl))
      {
        MessageWindow.Show("No help file is available.", "No Help Available", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else if (!(helpUrl.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) || helpUrl.StartsWith("ms-help://", StringComparison.InvariantCultureIgnoreCase)) && !File.Exists(helpUrl))
      {
        MessageWindow.Show(string.Format("'{0}' does not exist.", helpUrl), "No Help Available", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        try
        {
          // A null or empty topic opens the table of contents instead of a page.
          if (string.IsNullOrEmpty(helpTopic))
          {
            Help.ShowHelp(owner, helpUrl, HelpNavigator.TableOfContents);
          }
          else
          {
            // ".htm" is added before encoding, so topic "intro" becomes "intro.htm" in both the
            // URL and the navigator argument.
            helpTopic += ".htm";
            helpUrl = helpUrl + "<topic-separator>" + WebEncoding.UrlEncode(helpTopic);
            Help.ShowHelp(owner, helpUrl, HelpNavigator.Topic, helpTopic);
          }
        }
        catch (Exception ex)
        {
          // Any failure from the help viewer is reported in a message rather than passed to the
          // caller.
          MessageWindow.Show(ex, "Error opening help");
        }
      }
    }

    #endregion Public Methods
  }
}
