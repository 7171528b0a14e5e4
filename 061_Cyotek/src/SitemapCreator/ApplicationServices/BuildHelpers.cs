/*
 * Helpers used before output is written: one asks the user before creating a missing folder, the
 * other clears a file's read-only flag and leaves its other attributes alone.
 */
using System.IO;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.SitemapCreator.ApplicationServices
{
  public static class BuildHelpers
  {
    #region Public Methods

    public static void PromptForPath(string path)
    {
      if (!Directory.Exists(path))
      {
        DialogResult dialogResult;

        // The message is formatted with the path. Only a Yes answer creates the folder. A No
        // answer leaves it missing, and the caller gets no return value saying so.
        dialogResult = MessageWindow.Show(string.Format(ResourceStrings.GetResourceString(11619), path), ResourceStrings.GetResourceString(11745), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        if (dialogResult == DialogResult.Yes)
        {
          Directory.CreateDirectory(path);
        }
      }
    }

    public static void RemoveReadOnlyAttribute(string fileName)
    {
      if (File.Exists(fileName) && (File.GetAttributes(fileName) & FileAttributes.ReadOnly) != 0)
      {
        FileAttributes attributes;

        // XOR clears the bit because the check above proved it is set; for example
        // ReadOnly|Archive becomes Archive, with other flags untouched.
        attributes = File.GetAttributes(fileName) ^ FileAttributes.ReadOnly;

        File.SetAttributes(fileName, attributes);
      }
    }

    #endregion Public Methods
  }
}
