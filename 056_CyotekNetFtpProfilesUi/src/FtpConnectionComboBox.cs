/*
 * Fills a drop-down-list combo box with a flattened tree of FTP connection folders, profiles and
 * bookmarks, using indent levels to show nesting. Populate clears the list and can add a "Custom"
 * entry first. LoadProfiles then walks the folders depth first, listing each folder's subtree
 * before that folder's own profiles. Each profile is followed by its bookmarks one level deeper.
 * Profile and bookmark items carry the object in Tag and its Id as Key; folder items carry
 * neither.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  public class FtpConnectionComboBox : ImageComboBox
  {
    #region  Fields

    private bool _showCustom;

    #endregion

    #region  Constructors

    public FtpConnectionComboBox()
    {
      this.DropDownStyle = ComboBoxStyle.DropDownList;
      this.Renderer = new FullPathListControlRenderer();
    }

    #endregion

    #region  Properties

    /// <summary>
    /// DefaultValue matches the constructor's setting, so the designer does not write DropDownList
    /// into the form code.
    /// </summary>
    [DefaultValue(ComboBoxStyle.DropDownList)]
    public override ComboBoxStyle DropDownStyle
    {
      get
      {
        return base.DropDownStyle;
      }
      set
      {
        base.DropDownStyle = value;
      }
    }

    [DefaultValue(false)]
    public bool ShowCustom
    {
      get
      {
        return _showCustom;
      }
      set
      {
        // Only Populate reads this, so a change shows only after the list is rebuilt.
        _showCustom = value;
      }
    }

    #endregion

    #region  Methods

    public void Populate(FtpConnectionProfileManager manager)
    {
      // Redrawing is suspended while items are added one by one.
      this.BeginUpdate();

      this.Items.Clear();

      if (_showCustom)
      {
        this.Items.Add(new ImageComboItem()
        {
          Key = "#custom",
          Text = "Custom",
          ImageKey = "profile"
        });
      }

      // Root-level entries start at indent 0, the same level as the Custom item.
      this.LoadProfiles(manager, 0);

      this.EndUpdate();
    }

    private void LoadBookmarks(FtpConnectionProfile parent, int indent)
    {
      BookmarkCollection items;

      items = parent.Bookmarks;

      for (int i = 0; i < items.Count; i++)
      {
        Bookmark item;

        item = items[i];

        this.Items.Add(new ImageComboItem()
        {
          ImageKey = "bookmark",
          Text = item.Name,
          Indent = indent,
          Tag = item,
          Key = item.Id.ToString("N")
        });
      }
    }

    private void LoadProfiles(FtpConnectionFolder parent, int indent)
    {
      FtpConnectionFolderCollection folders;
      FtpConnectionProfileCollection profiles;

      folders = parent.Folders;
      profiles = parent.Profiles;

      for (int i = 0; i < folders.Count; i++)
      {
        FtpConnectionFolder folder;

        folder = folders[i];

        this.Items.Add(new ImageComboItem()
        {
          ImageKey = "folder",
          Text = folder.Name,
          Indent = indent
        });

        // Example: root folder A holding profile P with bookmark B adds A at indent 0, P at 1 and
        // B at 2, all before any profile that sits directly in the root.
        this.LoadProfiles(folder, indent + 1);
      }

      for (int i = 0; i < profiles.Count; i++)
      {
        FtpConnectionProfile item;

        item = profiles[i];

        this.Items.Add(new ImageComboItem()
        {
          ImageKey = "profile",
          Text = item.Name,
          Indent = indent,
          Tag = item,
          Key = item.Id.ToString("N")
        });

        this.LoadBookmarks(item, indent + 1);
      }
    }

    #endregion
  }
}
