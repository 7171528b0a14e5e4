/*
 * Drives the FTP profile manager dialog through its buttons as a user would. A new site is added,
 * named and confirmed with OK, which writes the profile file. A second dialog on the same file
 * must then show that site under the first tree node with the same Id. Application.DoEvents runs
 * after showing and after each click so pending messages and handlers are processed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Cyotek.Net.Ftp.Profiles;
using Cyotek.Net.Ftp.Profiles.Ui;
using Xunit;

namespace Net.Tests
{
  public class ProfileManagerDialogTests
  {
    #region Methods

    [Fact]
    public void ProfileManagerDialog_NewSiteThenOk_SavesProfileThatLoadsBack()
    {
      string fileName;
      Guid id;

      fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

      try
      {
        using (ProfileManagerDialog dialog = new ProfileManagerDialog(fileName))
        {
          dialog.Show();
          Application.DoEvents();

          Click(dialog, "newSiteButton");
          dialog.SelectedItem.Name = "Local";
          id = dialog.SelectedItem.Id;
          Click(dialog, "okButton");
        }

        // The saved XML must carry the new name as an attribute.
        Assert.Contains("name=\"Local\"", File.ReadAllText(fileName));

        using (ProfileManagerDialog dialog = new ProfileManagerDialog(fileName))
        {
          TreeView tree;

          dialog.Show();
          Application.DoEvents();
          tree = (TreeView)dialog.Controls.Find("profilesTreeView", true)[0];

          // The site is expected as the first child of the first top-level node, with the profile
          // object in Tag.
          Assert.Equal("Local", tree.Nodes[0].Nodes[0].Text);
          Assert.Equal(id, ((FtpConnectionProfile)tree.Nodes[0].Nodes[0].Tag).Id);
        }
      }
      finally
      {
        // The file is removed even when an assertion fails.
        File.Delete(fileName);
      }
    }

    /// <summary>
    /// Find searches nested controls and takes the first match; indexing throws if no control has
    /// that name.
    /// </summary>
    private static void Click(Form dialog, string name)
    {
      ((Button)dialog.Controls.Find(name, true)[0]).PerformClick();
      Application.DoEvents();
    }

    #endregion
  }
}
