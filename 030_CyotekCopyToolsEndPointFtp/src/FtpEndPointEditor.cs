/*
 * Edits an FTP end point: the user either picks a saved connection from the combo box or chooses
 * index 0 and enters a custom connection in the embedded profile editor. On first load, InitView
 * moves the Profiles tab page into the editor's own tab control and loads the shared profile
 * manager. OnLoad and OnApply map the selection to and from the configuration's ProfileId and
 * Connection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Net.Ftp.Profiles;
using Cyotek.Net.Ftp.Profiles.Ui;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.EndPoint.Ftp
{
  /// <summary>
  /// Provides GUI to configure a FTP end point.
  /// </summary>
  /// <seealso cref="T:System.Windows.Forms.UserControl" />
  /// <seealso cref="T:Cyotek.CopyTools.EndPoint.IEndPointEditorControl" />
  internal sealed partial class FtpEndPointEditor : UserControl, IEndPointEditorControl
  {
    #region Fields

    /// <summary>
    /// The profile editor's tab pages as captured before the Profiles page was inserted; they are
    /// shown for a custom connection and hidden otherwise.
    /// </summary>
    private TabPage[] _originalTabPages;

    /// <summary>
    /// Loaded once in InitView and handed to ProfileManagerDialog, then saved when that dialog
    /// returns OK.
    /// </summary>
    private FtpConnectionProfileManager _profileManager;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Index 0 of the combo box is the custom-connection entry.
    /// </summary>
    private bool IsCustom
    {
      get { return this._connectionComboBox.SelectedIndex == 0; }
    }

    #endregion Properties

    #region  Interface Members

    string IEndPointEditorControl.HelpTopic
    {
      get { return "html/392a7084-2589-4a9c-9136-0bc2ff657155.htm"; }
    }

    void IEndPointEditorControl.OnApply(Profile profile, EndPointConfiguration configuration, EndPoints target)
    {
      FtpEndPointConfiguration ftpConfiguration;
      FtpProfileItem profileItem;

      ftpConfiguration = (FtpEndPointConfiguration)configuration;

      // A custom connection is stored inline as a clone of the editor's profile with an empty
      // ProfileId, while a saved one stores only its Id, so just one of the two fields describes
      // the connection.
      if (this.IsCustom)
      {
        ftpConfiguration.ProfileId = Guid.Empty;
        ftpConfiguration.Connection = this._ftpProfileEditor.Profile.Clone();
      }
      else
      {
        // Validate returns false when no usable item is selected, so profileItem is expected to be
        // non-null here.
        profileItem = this.GetSelectedItem();
        ftpConfiguration.ProfileId = profileItem.Id;
        ftpConfiguration.Connection = null;
      }

      if (target == EndPoints.Source)
      {
        profile.IncludeSubFolders = this._subFoldersCheckBox.Checked;
      }
    }

    void IEndPointEditorControl.OnLoad(Profile profile, EndPointConfiguration configuration, EndPoints target)
    {
      FtpEndPointConfiguration ftpConfiguration;
      ImageComboItem item;

      ftpConfiguration = (FtpEndPointConfiguration)configuration;

      // Runs first so the combo box is populated before the saved ProfileId is looked up.
      this.InitView(target);

      item = ftpConfiguration.ProfileId != Guid.Empty
        ? this.FindItemByGuid(ftpConfiguration.ProfileId)
        : null;
      // An empty ProfileId, or one that matches no saved profile, falls back to the custom entry
      // at index 0.
      if (item != null)
      {
        this._connectionComboBox.SelectedItem = item;
      }
      else
      {
        this._connectionComboBox.SelectedIndex = 0;
      }

      if (target == EndPoints.Source)
      {
        this._subFoldersCheckBox.Checked = profile.IncludeSubFolders;
      }
    }

    bool IEndPointEditorControl.Validate(Profile profile, EndPointConfiguration configuration, EndPoints target)
    {
      bool result;

      if (this.IsCustom)
      {
        result = this._ftpProfileEditor.ValidateFields();
      }
      else
      {
        // GetSelectedItem is null for folders as well as for an empty selection, so choosing a
        // folder also fails validation.
        if (this.GetSelectedItem() == null)
        {
          result = false;
          MessageWindow.Show("Please select a connection to use, or create a new connection.", MessageBoxIcon.Asterisk);
        }
        else
        {
          result = true;
        }
      }

      return result;
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Keys are matched in the "B" format, a braced, hyphenated GUID string.
    /// </summary>
    private ImageComboItem FindItemByGuid(Guid guid)
    {
      return this._connectionComboBox.FindItemByKey(guid.ToString("B"));
    }

    private FtpProfileItem GetSelectedItem()
    {
      FtpProfileItem result;

      result = (this._connectionComboBox.SelectedItem as ImageComboItem)?.Tag as FtpProfileItem;

      if (result is FtpConnectionFolder)
      {
        result = null;
      }

      return result;
    }

    private void InitProfiles()
    {
      Guid? id;

      // we look at what is currently selected, populate the profiles and then
      // try to restore it

      id = this.GetSelectedItem()?.Id;

      this._connectionComboBox.Populate(this._profileManager);

      if (id != null)
      {
        // If no item matches, the check below finds no selection and picks the custom entry.
        this._connectionComboBox.SelectedItem = this._connectionComboBox.FindItemByKey(id.ToString());
      }

      if (this._connectionComboBox.SelectedIndex == -1)
      {
        this._connectionComboBox.SelectedIndex = 0;
      }
    }

    private void ConnectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      Cyotek.Windows.Forms.TabControl tabControl;

      tabControl = this._ftpProfileEditor.TabControl;

      if (this.IsCustom)
      {
        // Custom mode shows the editor's connection tabs and gives it a blank profile to edit if
        // it has none yet.
        foreach (TabPage t in this._originalTabPages)
        {
          tabControl.ShowTabPage(t);
        }

        if (this._ftpProfileEditor.Profile == null)
        {
          this._ftpProfileEditor.Profile = new FtpConnectionProfile();
        }
      }
      else
      {
        foreach (TabPage t in this._originalTabPages)
        {
          tabControl.HideTabPage(t);
        }
      }

      tabControl.SelectedTab = this._tabPage;
    }

    private void AccountsLink_Click(object sender, EventArgs e)
    {
      using (ProfileManagerDialog dialog = new ProfileManagerDialog(this._profileManager))
      {
        dialog.SelectedItem = this.GetSelectedItem();

        // Changes are saved to the profile file and the combo box is rebuilt only when the dialog
        // returns OK; a cancelled dialog leaves both untouched.
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          this._profileManager.Save(ProfileStore.ProfileFilePath);

          // fixup the profile combobox
          this.InitProfiles();

          // Try to match the new / renamed item we created
          if (dialog.SelectedItem != null)
          {
            ImageComboItem newItem;

            newItem = this.FindItemByGuid(dialog.SelectedItem.Id);

            if (newItem != null)
            {
              this._connectionComboBox.SelectedItem = newItem;
            }
          }
        }
      }
    }

    private void FtpProfileEditor_TestConnection(object sender, CancelEventArgs e)
    {
      FtpProfileItem item;

      // For a saved profile, the editor's own test is cancelled and the selected item is tested
      // instead, with a Bookmark converted through CreateProfile; a custom connection lets the
      // event continue.
      if (!this.IsCustom)
      {
        e.Cancel = true;

        item = this.GetSelectedItem();
        this._ftpProfileEditor.PerformConnectionTest(item is Bookmark bookmark ? bookmark.CreateProfile() : (FtpConnectionProfile)item);
      }
    }

    private void InitView(EndPoints target)
    {
      this._subFoldersCheckBox.Visible = target == EndPoints.Source;

      Cyotek.Windows.Forms.TabControl tabControl = this._ftpProfileEditor.TabControl;

      // The Profiles page is moved only once: the editor's pages are recorded before it is
      // inserted at position 0, then the outer tab control is removed and the editor fills this
      // control.
      if (tabControl.TabPages.Contains(this._tabPage) == false)
      {
        this._originalTabPages = tabControl.TabPages.Cast<TabPage>().ToArray();

        this._tabControl.TabPages.Remove(this._tabPage);
        this.Controls.Remove(this._tabControl);

        tabControl.InsertTabPage(0, this._tabPage);

        this._ftpProfileEditor.Dock = DockStyle.Fill;
        this._ftpProfileEditor.Visible = true;
      }

      // Profiles and the Standard, Custom and Folder images are set up only on the first call,
      // before InitProfiles fills the combo box.
      if (this._profileManager == null)
      {
        this._profileManager = ProfileStore.LoadProfileManager();

        this._ftpConnectionImagelist.Images.Add("Standard", Images.ResourceBitmapB);
        this._ftpConnectionImagelist.Images.Add("Custom", Images.ResourceBitmapD);
        this._ftpConnectionImagelist.Images.Add("Folder", Images.ResourceBitmapA);

        this.InitProfiles();
      }
    }

    #endregion Private Members
  }
}
