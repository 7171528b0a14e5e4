/*
 * Lets a user edit a tree of FTP connection folders, profiles and bookmarks held by an
 * FtpConnectionProfileManager, either one passed in or one loaded from a file. The tree view shows
 * the manager as its Root, and each action first changes the model's collections and then adds or
 * removes the matching tree node, so both stay in step. Each selection change is sorted into a
 * UiState, which decides which buttons are enabled and which of the two stacked editors is shown.
 * Drag and drop moves or copies items between parents, Export writes the selected item to an XML
 * file, and OK saves back to the file when one was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Cyotek.Collections;
using Cyotek.IO;
using Cyotek.Net.Ftp.Profiles.Ui.Properties;
using Cyotek.Windows.Forms;
using Cyotek.Xml;
using File = System.IO.File;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  public class ProfileManagerDialog : CyotekForm
  {
    private static readonly Char[] _pathSeparators = { ' ' };

    /// <summary>
    /// Null when the dialog was built from a manager, in which case OK closes without saving
    /// anything.
    /// </summary>
    private readonly String _fileName;

    /// <summary>
    /// Shared with the tree view, which receives it as Root in OnShown; every add, delete, move and
    /// lookup works on this one instance.
    /// </summary>
    private readonly FtpConnectionProfileManager _manager;

    /// <summary>
    /// Holds a selection asked for before the tree had a Root, so OnShown can apply it once the
    /// nodes exist.
    /// </summary>
    private FtpProfileItem _selectedItem;

    /// <summary>
    /// Kind of the selected node, worked out from the type of its Tag; SetControls turns it into
    /// button and editor states.
    /// </summary>
    private enum UiState
    {
      None,
      Root,
      Folder,
      Profile,
      Bookmark
    }

    #region Private Control

    private Cyotek.Windows.Forms.SplitContainer splitContainer;

    private IContainer components;

    private Button okButton;

    private Button cancelButton;

    private FtpProfileTreeView profilesTreeView;

    private Label label1;

    private FtpConnectionProfileEditor profileEditor;

    private Button duplicateButton;

    private Button deleteButton;

    private Button renameButton;

    private Button newFolderButton;

    private Button newSiteButton;

    private ImageList imageList;

    private Button newBookmarkButton;

    private BookmarkEditor bookmarkEditor;

    private ContextMenuStrip contextMenuStrip;

    private ToolStripMenuItem importToolStripMenuItem;

    private ToolStripMenuItem exportToolStripMenuItem;

    #endregion

    #region Public Constructors

    public ProfileManagerDialog()
    {
      this.InitializeComponent();
    }

    public ProfileManagerDialog(FtpConnectionProfileManager manager)
      : this()
    {
      if (manager == null)
      {
        throw new ArgumentNullException("manager");
      }

      _manager = manager;
    }

    /// <summary>
    /// A missing file is not an error: the dialog starts with an empty manager, and the same name
    /// becomes the save target on OK.
    /// </summary>
    public ProfileManagerDialog(String fileName)
      : this()
    {
      if (String.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException("fileName");
      }

      _manager = new FtpConnectionProfileManager();
      _fileName = fileName;

      if (File.Exists(fileName))
      {
        _manager.Load(fileName);
      }
    }

    #endregion

    #region Public Properties

    public Boolean IncludeAboutMenuItem { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public FtpProfileItem SelectedItem
    {
      get { return profilesTreeView.SelectedProfile; }
      set { this.UpdateSelection(value); }
    }

    #endregion

    /// <summary>
    /// A null value is ignored. Before the tree has a Root the value is only stored; afterwards the
    /// matching node is selected and scrolled into view, and any stored value is cleared even when
    /// no node matches.
    /// </summary>
    private void UpdateSelection(FtpProfileItem value)
    {
      if (value != null)
      {
        if (profilesTreeView.Root != null)
        {
          TreeNode node;

          node = profilesTreeView.FindItemNode(value);

          if (node != null)
          {
            profilesTreeView.SelectedNode = node;
            node.EnsureVisible();
          }

          _selectedItem = null;
        }
        else
        {
          _selectedItem = value;
        }
      }
    }

    #region Overridden Methods

    /// <summary>
    /// The About entry is added only when the handle is created, so IncludeAboutMenuItem has to be
    /// set before the form is first shown.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      if (this.IncludeAboutMenuItem)
      {
        SystemMenu systemMenu;

        systemMenu = new SystemMenu(this);
        systemMenu.Add("&About...", AboutDialog.ShowAboutDialog, true);
      }
    }

    /// <summary>
    /// Both editors fill the right panel on top of each other; profilesTreeView_AfterSelect decides
    /// which one is visible.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this.bookmarkEditor.Dock = DockStyle.Fill;
      this.profileEditor.Dock = DockStyle.Fill;

      this.importToolStripMenuItem.Visible = false;
    }

    /// <summary>
    /// Images are added under keys before Root is assigned, so they already exist when the tree
    /// builds its nodes; the pending selection is applied only after that.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      this.imageList.Images.Add("folder", Resources.FolderClosed);
      this.imageList.Images.Add("profile", Resources.FtpServer);
      this.imageList.Images.Add("bookmark", Resources.Bookmark);

      this.profilesTreeView.Root = _manager;

      this.UpdateSelection(_selectedItem);
    }

    #endregion

    #region Event Handlers

    private void cancelButton_Click(Object sender, EventArgs e)
    {
      this.Close();
      this.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// The first branch that matches wins: a selected bookmark is removed from the selected
    /// profile, otherwise a selected profile from the selected folder, otherwise the selected
    /// folder from the folder stored in its parent node's Tag. Each branch removes the model item
    /// before the tree node.
    /// </summary>
    private void deleteButton_Click(Object sender, EventArgs e)
    {
      if (MessageWindow.Confirm("Are you sure you want to delete the selected entry?", "Delete"))
      {
        Bookmark bookmark;
        FtpConnectionProfile profile;
        FtpConnectionFolder folder;

        bookmark = profilesTreeView.SelectedBookmark;

        if (bookmark != null)
        {
          profilesTreeView.SelectedProfile.Bookmarks.Remove(bookmark);
          profilesTreeView.GetBookmarkNode(bookmark).Remove();
        }
        else
        {
          profile = profilesTreeView.SelectedProfile;

          if (profile != null)
          {
            profilesTreeView.SelectedFolder.Profiles.Remove(profile);
            profilesTreeView.GetProfileNode(profile).Remove();
          }
          else
          {
            TreeNode node;

            folder = profilesTreeView.SelectedFolder;
            node = profilesTreeView.GetFolderNode(folder);
            ((FtpConnectionFolder)node.Parent.Tag).Folders.Remove(folder);
            node.Remove();
          }
        }
      }
    }

    /// <summary>
    /// The clone is renamed, so a bookmark "Home" becomes "Copy of Home"; it is added to the
    /// selected profile and its new node is opened for label editing straight away.
    /// </summary>
    private void DuplicateBookmark(Bookmark bookmark)
    {
      FtpConnectionProfile profile;

      profile = profilesTreeView.SelectedProfile;

      if (profile != null)
      {
        Bookmark copy;

        copy = bookmark.Clone();
        copy.Name = "Copy of " + copy.Name;
        profile.Bookmarks.Add(copy);

        TreeNode parentNode, childNode;

        parentNode = profilesTreeView.GetProfileNode(profile);
        childNode = profilesTreeView.AddBookmark(copy, parentNode.Nodes);
        profilesTreeView.SelectedNode = childNode;
        childNode.EnsureVisible();
        childNode.BeginEdit();
      }
    }

    /// <summary>
    /// A bookmark is checked before a profile, so when a bookmark node is selected only the
    /// bookmark is copied.
    /// </summary>
    private void duplicateButton_Click(Object sender, EventArgs e)
    {
      Bookmark bookmark;
      FtpConnectionProfile profile;

      bookmark = profilesTreeView.SelectedBookmark;

      if (bookmark != null)
      {
        this.DuplicateBookmark(bookmark);
      }
      else
      {
        profile = profilesTreeView.SelectedProfile;

        if (profile != null)
        {
          this.DuplicateProfile(profile);
        }
      }
    }

    /// <summary>
    /// Works like DuplicateBookmark, but the profile clone is placed in the selected folder;
    /// nothing happens when no folder is selected.
    /// </summary>
    private void DuplicateProfile(FtpConnectionProfile profile)
    {
      FtpConnectionFolder folder;

      folder = profilesTreeView.SelectedFolder;

      if (folder != null)
      {
        FtpConnectionProfile copy;

        copy = profile.Clone();
        copy.Name = "Copy of " + copy.Name;
        folder.Profiles.Add(copy);

        TreeNode parentNode, childNode;

        parentNode = profilesTreeView.GetFolderNode(folder);
        childNode = profilesTreeView.AddProfile(copy, parentNode.Nodes);
        profilesTreeView.SelectedNode = childNode;
        childNode.EnsureVisible();
        childNode.BeginEdit();
      }
    }

    /// <summary>
    /// The export has one FtpProfileExport root carrying the file version of the profile assembly,
    /// and inside it one element named after the item's full type name that holds whatever the item
    /// writes.
    /// </summary>
    private void exportToolStripMenuItem_Click(Object sender, EventArgs e)
    {
      IXmlPersistance item;

      item = profilesTreeView.SelectedNode?.Tag as IXmlPersistance;

      if (item != null)
      {
        String fileName;

        using (var dialog = new SaveFileDialog { Filter = "XML Files (*.xml)|*.xml", DefaultExt = "xml", Title = "Export As" })
        {
          fileName = dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
        }

        if (!String.IsNullOrEmpty(fileName))
        {
          // The callback writes to the work file name it is handed rather than to fileName itself;
          // fileName is still passed to item.Write.
          TempFile.SaveFile(fileName, delegate(String workFileName)
          {
            using (Stream stream = File.Create(workFileName))
            {
              using (XmlWriter xmlWriter = CyotekXml.CreateXmlWriter(stream))
              {
                xmlWriter.WriteStartDocument(true);
                xmlWriter.WriteStartElement("FtpProfileExport");
                xmlWriter.WriteAttributeString("version", AssemblyHelpers.GetFileVersion(typeof(FtpConnectionProfile).Assembly).ToString());
                xmlWriter.WriteStartElement(item.GetType().FullName);
                item.Write(fileName, xmlWriter);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
              }
            }
          });
        }
      }
      else
      {
        MessageWindow.Warn("Please select the item to export.", this.Text);
      }
    }

    /// <summary>
    /// Returns null when IsEmpty reports the array as empty; otherwise decodes the bytes as UTF-8.
    /// </summary>
    private string GetEncodedString(byte[] value)
    {
      return value.IsEmpty() ? null : Encoding.UTF8.GetString(value);
    }

    /// <summary>
    /// A failed parse leaves the result at zero, so "21" gives 21 while "abc" or null gives 0.
    /// </summary>
    private Int32 GetInt(String value)
    {
      Int32 result;

      Int32.TryParse(value, out result);

      return result;
    }

    private LogonType GetLogonType(Int32 value)
    {
      LogonType result = default(LogonType);

      return result;
    }

    private String GetRemoteDirectory(String value)
    {
      return value;
    }

    private TransferMode GetTransferMode(String value)
    {
      TransferMode result = default(TransferMode);

      return result;
    }

    private void Import(XmlNode contentNode, FtpConnectionFolder destinationFolder)
    {
    }

    private void ImportBookmark(XmlNode bookmarkNode, FtpConnectionProfile profile)
    {
    }

    private void ImportFolder(XmlNode folderNode, FtpConnectionFolder destinationFolder)
    {
    }

    private void ImportServer(XmlNode serverNode, FtpConnectionFolder destinationFolder)
    {
    }

    private void importToolStripMenuItem_Click(Object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Enabled only for the Profile and Bookmark states. The new bookmark goes into the profile the
    /// tree reports as selected and its node opens for renaming at once.
    /// </summary>
    private void newBookmarkButton_Click(Object sender, EventArgs e)
    {
      FtpConnectionProfile profile;

      profile = profilesTreeView.SelectedProfile;

      if (profile != null)
      {
        Bookmark child;

        child = new Bookmark();

        profile.Bookmarks.Add(child);

        TreeNode parentNode, childNode;

        parentNode = profilesTreeView.GetProfileNode(profile);
        childNode = profilesTreeView.AddBookmark(child, parentNode.Nodes);
        profilesTreeView.SelectedNode = childNode;
        childNode.EnsureVisible();

        childNode.BeginEdit();
      }
    }

    /// <summary>
    /// The new folder is added under the selected folder in both the model and the tree, and its
    /// label opens for editing.
    /// </summary>
    private void newFolderButton_Click(Object sender, EventArgs e)
    {
      FtpConnectionFolder folder;

      folder = profilesTreeView.SelectedFolder;

      if (folder != null)
      {
        FtpConnectionFolder child;

        child = new FtpConnectionFolder();
        folder.Folders.Add(child);

        TreeNode parentNode, childNode;

        parentNode = profilesTreeView.GetFolderNode(folder);
        childNode = profilesTreeView.AddFolder(child, parentNode.Nodes);
        profilesTreeView.SelectedNode = childNode;
        childNode.EnsureVisible();

        childNode.BeginEdit();
      }
    }

    /// <summary>
    /// Creates an empty profile in the selected folder and starts editing its label, so the user
    /// names it first.
    /// </summary>
    private void newSiteButton_Click(Object sender, EventArgs e)
    {
      FtpConnectionFolder folder;

      folder = profilesTreeView.SelectedFolder;

      if (folder != null)
      {
        FtpConnectionProfile child;

        child = new FtpConnectionProfile();
        folder.Profiles.Add(child);

        TreeNode parentNode, childNode;

        parentNode = profilesTreeView.GetFolderNode(folder);
        childNode = profilesTreeView.AddProfile(child, parentNode.Nodes);
        profilesTreeView.SelectedNode = childNode;
        childNode.EnsureVisible();

        childNode.BeginEdit();
      }
    }

    /// <summary>
    /// Setting DialogResult to None after a failed save keeps the dialog open, so the user can
    /// retry or cancel without losing edits.
    /// </summary>
    private void okButton_Click(Object sender, EventArgs e)
    {
      if (String.IsNullOrEmpty(_fileName) || this.SaveProfiles())
      {
        this.Close();
        this.DialogResult = DialogResult.OK;
      }
      else
      {
        this.DialogResult = DialogResult.None;
      }
    }

    /// <summary>
    /// This handler is the only place a rename reaches the model: the edited label becomes the
    /// item's Name.
    /// </summary>
    private void profilesTreeView_AfterLabelEdit(Object sender, NodeLabelEditEventArgs e)
    {
      FtpProfileItem item;

      item = e.Node?.Tag as FtpProfileItem;

      if (item != null)
      {
        item.Name = e.Label;
      }
    }

    /// <summary>
    /// The profile editor is visible for every non-bookmark node but stays disabled unless a
    /// profile is selected, because SetControls enables it only in the Profile state. The editor
    /// that is not in use receives null.
    /// </summary>
    private void profilesTreeView_AfterSelect(Object sender, TreeViewEventArgs e)
    {
      UiState state;
      Object tag;
      FtpConnectionProfile profile;
      Bookmark bookmark;

      tag = e.Node?.Tag;
      profile = tag as FtpConnectionProfile;
      bookmark = tag as Bookmark;

      if (profile != null)
      {
        state = UiState.Profile;
      }
      else if (tag is FtpConnectionProfileManager)
      {
        state = UiState.Root;
      }
      else if (tag is FtpConnectionFolder)
      {
        state = UiState.Folder;
      }
      else if (tag is Bookmark)
      {
        state = UiState.Bookmark;
      }
      else
      {
        state = UiState.None;
      }

      this.SetControls(state);

      this.profileEditor.Profile = profile;
      this.profileEditor.Visible = bookmark == null;

      this.bookmarkEditor.Bookmark = bookmark;
      this.bookmarkEditor.Visible = bookmark != null;
    }

    /// <summary>
    /// Moving is the default; isMove is false only when the allowed effect is exactly Copy. A
    /// folder payload is handled first, then a profile, each needing a folder at the target node; a
    /// bookmark needs a profile at the target node.
    /// </summary>
    private void profilesTreeView_DragDrop(Object sender, DragEventArgs e)
    {
      TreeNode node;
      Point location;

      location = profilesTreeView.PointToClient(new Point(e.X, e.Y));
      node = profilesTreeView.GetNodeAt(location);

      if (node != null)
      {
        Boolean isFolder, isProfile, isBookmark, isMove;
        IDataObject data;

        data = e.Data;
        isProfile = data.GetDataPresent<FtpConnectionProfile>();
        isFolder = data.GetDataPresent<FtpConnectionFolder>();
        isBookmark = data.GetDataPresent<Bookmark>();
        isMove = e.AllowedEffect != DragDropEffects.Copy;

        if (isProfile || isFolder || isBookmark)
        {
          FtpConnectionFolder folder;
          TreeNode copy;

          node.Expand();
          folder = profilesTreeView.GetFolder(node);
          copy = null;

          if (isFolder && folder != null)
          {
            copy = this.CopyFolder(data.GetData<FtpConnectionFolder>(), folder, isMove);
          }
          else if (isProfile && folder != null)
          {
            copy = this.CopyProfile(data.GetData<FtpConnectionProfile>(), folder, isMove);
          }
          else
          {
            FtpConnectionProfile profile;

            profile = profilesTreeView.GetProfile(node);

            if (isBookmark && profile != null)
            {
              copy = this.CopyBookmark(data.GetData<Bookmark>(), profile, isMove);
            }
          }

          if (copy != null)
          {
            profilesTreeView.SelectedNode = copy;
          }
        }
      }
    }

    /// <summary>
    /// Looks up the bookmark's current owner by id. Dropping onto that same profile does nothing
    /// and returns null. A move takes the bookmark out of the old list and tree, then adds the same
    /// object to the target. A copy builds a new bookmark through CreateBookmark and carries over
    /// only Name and RemoteDirectory.
    /// </summary>
    private TreeNode CopyBookmark(Bookmark current, FtpConnectionProfile profile, Boolean isMove)
    {
      TreeNode added;
      FtpConnectionProfile parent;

      parent = (FtpConnectionProfile)_manager.Find(current.Profile.Id);

      if (parent.Id != profile.Id)
      {
        if (isMove)
        {
          parent.Bookmarks.Remove(current);
          profilesTreeView.RemoveItem(current.Id);
          profile.Bookmarks.Add(current);
          added = profilesTreeView.AddBookmark(current);
        }
        else
        {
          Bookmark copy;

          copy = profile.CreateBookmark();
          copy.Name = current.Name;
          copy.RemoteDirectory = current.RemoteDirectory;

          profile.Bookmarks.Add(copy);

          added = profilesTreeView.AddBookmark(copy);
        }
      }
      else
      {
        added = null;
      }

      return added;
    }

    /// <summary>
    /// Find returns the folder that currently contains this one. When that is already the target,
    /// null is returned and nothing changes; otherwise the folder is moved as the same object or
    /// placed as a clone under the target.
    /// </summary>
    private TreeNode CopyFolder(FtpConnectionFolder current, FtpConnectionFolder folder, Boolean isMove)
    {
      TreeNode added;
      FtpConnectionFolder parent;

      _manager.Find(current.Id, out parent);

      if (parent.Id != folder.Id)
      {
        if (isMove)
        {
          parent.Folders.Remove(current);
          profilesTreeView.RemoveItem(current.Id);
          folder.Folders.Add(current);
          added = profilesTreeView.AddFolder(current, folder);
        }
        else
        {
          FtpConnectionFolder copy;

          copy = current.Clone();
          folder.Folders.Add(copy);
          added = profilesTreeView.AddFolder(copy, folder);
        }
      }
      else
      {
        added = null;
      }

      return added;
    }

    /// <summary>
    /// Same rules as CopyFolder, applied to the target folder's Profiles list: dropping into the
    /// current parent does nothing, a move keeps the object, a copy adds a clone.
    /// </summary>
    private TreeNode CopyProfile(FtpConnectionProfile current, FtpConnectionFolder folder, Boolean isMove)
    {
      TreeNode added;
      FtpConnectionFolder parent;

      _manager.Find(current.Id, out parent);

      if (parent.Id != folder.Id)
      {
        if (isMove)
        {
          parent.Profiles.Remove(current);
          profilesTreeView.RemoveItem(current.Id);
          folder.Profiles.Add(current);
          added = profilesTreeView.AddProfile(current, folder);
        }
        else
        {
          FtpConnectionProfile copy;

          copy = current.Clone();
          folder.Profiles.Add(copy);
          added = profilesTreeView.AddProfile(copy, folder);
        }
      }
      else
      {
        added = null;
      }

      return added;
    }

    /// <summary>
    /// Holding Ctrl turns the drag into a copy; any other modifier state means a move. For other
    /// data no effect is set, so the drop is refused.
    /// </summary>
    private void profilesTreeView_DragOver(Object sender, DragEventArgs e)
    {
      IDataObject data;

      data = e.Data;

      if (data.GetDataPresent<FtpConnectionProfile>() || data.GetDataPresent<FtpConnectionFolder>() || data.GetDataPresent<Bookmark>())
      {
        e.Effect = (Control.ModifierKeys & Keys.Control) == 0 ? DragDropEffects.Move : DragDropEffects.Copy;
      }
    }

    /// <summary>
    /// The root node, whose Tag is the manager itself, cannot be dragged; for any other node the
    /// Tag object is the drag payload.
    /// </summary>
    private void profilesTreeView_ItemDrag(Object sender, ItemDragEventArgs e)
    {
      TreeNode node;

      node = e.Item as TreeNode;

      if (node != null && !(node.Tag is FtpConnectionProfileManager))
      {
        profilesTreeView.DoDragDrop(node.Tag, DragDropEffects.Move | DragDropEffects.Copy);
      }
    }

    /// <summary>
    /// Delete works through the button, so it asks the same confirmation and does nothing when the
    /// current state has the button disabled.
    /// </summary>
    private void profilesTreeView_KeyDown(Object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete && deleteButton.Enabled)
      {
        deleteButton.PerformClick();
      }
    }

    /// <summary>
    /// Only starts label editing; the new name is written to the model in
    /// profilesTreeView_AfterLabelEdit.
    /// </summary>
    private void renameButton_Click(Object sender, EventArgs e)
    {
      profilesTreeView.SelectedNode.BeginEdit();
    }

    /// <summary>
    /// Any exception from Save is shown to the user and becomes false, which okButton_Click uses to
    /// keep the dialog open.
    /// </summary>
    private Boolean SaveProfiles()
    {
      Boolean result;

      try
      {
        _manager.Save(_fileName);
        result = true;
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, "Failed to save profiles. {0}");
        result = false;
      }

      return result;
    }

    /// <summary>
    /// New Site and New Folder are enabled for every state except None; New Bookmark and Duplicate
    /// need a profile or bookmark; Rename and Delete need anything but the root.
    /// </summary>
    private void SetControls(UiState state)
    {
      this.newSiteButton.Enabled = state != UiState.None;
      this.newFolderButton.Enabled = state != UiState.None;
      this.newBookmarkButton.Enabled = state == UiState.Profile || state == UiState.Bookmark;
      this.renameButton.Enabled = state == UiState.Folder || state == UiState.Profile || state == UiState.Bookmark;
      this.deleteButton.Enabled = state == UiState.Folder || state == UiState.Profile || state == UiState.Bookmark;
      this.duplicateButton.Enabled = state == UiState.Profile || state == UiState.Bookmark;

      this.profileEditor.Enabled = state == UiState.Profile;
      this.bookmarkEditor.Enabled = state == UiState.Bookmark;
    }

    #endregion

    /// <summary>
    /// components owns the context menu and the image list, which are created with it as their
    /// container.
    /// </summary>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The left panel holds the tree and the action buttons and keeps a fixed width when the form
    /// resizes; the right panel holds both editors. The Enabled values set here only last until the
    /// first AfterSelect calls SetControls.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (new System.ComponentModel.Container());
      System.ComponentModel.ComponentResourceManager resources = (new System.ComponentModel.ComponentResourceManager(typeof(ProfileManagerDialog)));
      this.splitContainer = (new Cyotek.Windows.Forms.SplitContainer());
      this.newBookmarkButton = (new System.Windows.Forms.Button());
      this.duplicateButton = (new System.Windows.Forms.Button());
      this.deleteButton = (new System.Windows.Forms.Button());
      this.renameButton = (new System.Windows.Forms.Button());
      this.newFolderButton = (new System.Windows.Forms.Button());
      this.newSiteButton = (new System.Windows.Forms.Button());
      this.label1 = (new System.Windows.Forms.Label());
      this.profilesTreeView = (new Cyotek.Net.Ftp.Profiles.Ui.FtpProfileTreeView());
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.imageList = (new System.Windows.Forms.ImageList(this.components));
      this.bookmarkEditor = (new Cyotek.Net.Ftp.Profiles.Ui.BookmarkEditor());
      this.profileEditor = (new Cyotek.Net.Ftp.Profiles.Ui.FtpConnectionProfileEditor());
      this.okButton = (new System.Windows.Forms.Button());
      this.cancelButton = (new System.Windows.Forms.Button());
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer
      // 
      this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer.Location = new System.Drawing.Point(12, 12);
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.newBookmarkButton);
      this.splitContainer.Panel1.Controls.Add(this.duplicateButton);
      this.splitContainer.Panel1.Controls.Add(this.deleteButton);
      this.splitContainer.Panel1.Controls.Add(this.renameButton);
      this.splitContainer.Panel1.Controls.Add(this.newFolderButton);
      this.splitContainer.Panel1.Controls.Add(this.newSiteButton);
      this.splitContainer.Panel1.Controls.Add(this.label1);
      this.splitContainer.Panel1.Controls.Add(this.profilesTreeView);
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.bookmarkEditor);
      this.splitContainer.Panel2.Controls.Add(this.profileEditor);
      this.splitContainer.Size = new System.Drawing.Size(600, 388);
      this.splitContainer.SplitterDistance = 250;
      this.splitContainer.TabIndex = 0;
      // 
      // newBookmarkButton
      // 
      this.newBookmarkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.newBookmarkButton.Location = new System.Drawing.Point(61, 333);
      this.newBookmarkButton.Name = "newBookmarkButton";
      this.newBookmarkButton.Size = new System.Drawing.Size(90, 23);
      this.newBookmarkButton.TabIndex = 4;
      this.newBookmarkButton.Text = "New Book&mark";
      this.newBookmarkButton.UseVisualStyleBackColor = true;
      this.newBookmarkButton.Click += new System.EventHandler(this.newBookmarkButton_Click);
      // 
      // duplicateButton
      // 
      this.duplicateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.duplicateButton.Enabled = false;
      this.duplicateButton.Location = new System.Drawing.Point(157, 362);
      this.duplicateButton.Name = "duplicateButton";
      this.duplicateButton.Size = new System.Drawing.Size(90, 23);
      this.duplicateButton.TabIndex = 7;
      this.duplicateButton.Text = "Dupl&icate";
      this.duplicateButton.UseVisualStyleBackColor = true;
      this.duplicateButton.Click += new System.EventHandler(this.duplicateButton_Click);
      // 
      // deleteButton
      // 
      this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.deleteButton.Enabled = false;
      this.deleteButton.Location = new System.Drawing.Point(61, 362);
      this.deleteButton.Name = "deleteButton";
      this.deleteButton.Size = new System.Drawing.Size(90, 23);
      this.deleteButton.TabIndex = 6;
      this.deleteButton.Text = "&Delete";
      this.deleteButton.UseVisualStyleBackColor = true;
      this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
      // 
      // renameButton
      // 
      this.renameButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.renameButton.Enabled = false;
      this.renameButton.Location = new System.Drawing.Point(157, 333);
      this.renameButton.Name = "renameButton";
      this.renameButton.Size = new System.Drawing.Size(90, 23);
      this.renameButton.TabIndex = 5;
      this.renameButton.Text = "&Rename";
      this.renameButton.UseVisualStyleBackColor = true;
      this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
      // 
      // newFolderButton
      // 
      this.newFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.newFolderButton.Location = new System.Drawing.Point(157, 304);
      this.newFolderButton.Name = "newFolderButton";
      this.newFolderButton.Size = new System.Drawing.Size(90, 23);
      this.newFolderButton.TabIndex = 3;
      this.newFolderButton.Text = "New &Folder";
      this.newFolderButton.UseVisualStyleBackColor = true;
      this.newFolderButton.Click += new System.EventHandler(this.newFolderButton_Click);
      // 
      // newSiteButton
      // 
      this.newSiteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.newSiteButton.Enabled = false;
      this.newSiteButton.Location = new System.Drawing.Point(61, 304);
      this.newSiteButton.Name = "newSiteButton";
      this.newSiteButton.Size = new System.Drawing.Size(90, 23);
      this.newSiteButton.TabIndex = 2;
      this.newSiteButton.Text = "&New Site";
      this.newSiteButton.UseVisualStyleBackColor = true;
      this.newSiteButton.Click += new System.EventHandler(this.newSiteButton_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(-3, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(44, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Profile&s:";
      // 
      // profilesTreeView
      // 
      this.profilesTreeView.AllowDrop = true;
      this.profilesTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.profilesTreeView.ContextMenuStrip = this.contextMenuStrip;
      this.profilesTreeView.HideSelection = false;
      this.profilesTreeView.ImageIndex = 0;
      this.profilesTreeView.ImageList = this.imageList;
      this.profilesTreeView.LabelEdit = true;
      this.profilesTreeView.Location = new System.Drawing.Point(0, 16);
      this.profilesTreeView.Name = "profilesTreeView";
      this.profilesTreeView.SelectedImageIndex = 0;
      this.profilesTreeView.Size = new System.Drawing.Size(247, 282);
      this.profilesTreeView.TabIndex = 1;
      this.profilesTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.profilesTreeView_AfterLabelEdit);
      this.profilesTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.profilesTreeView_ItemDrag);
      this.profilesTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.profilesTreeView_AfterSelect);
      this.profilesTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.profilesTreeView_DragDrop);
      this.profilesTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.profilesTreeView_DragOver);
      this.profilesTreeView.KeyDown += new KeyEventHandler(this.profilesTreeView_KeyDown);
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new ToolStripItem[] { this.importToolStripMenuItem, this.exportToolStripMenuItem });
      this.contextMenuStrip.Name = "contextMenuStrip";
      this.contextMenuStrip.Size = new System.Drawing.Size(120, 48);
      // 
      // importToolStripMenuItem
      // 
      this.importToolStripMenuItem.Name = "importToolStripMenuItem";
      this.importToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
      this.importToolStripMenuItem.Text = "&Import...";
      this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
      // 
      // exportToolStripMenuItem
      // 
      this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
      this.exportToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
      this.exportToolStripMenuItem.Text = "&Export...";
      this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
      // 
      // imageList
      // 
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.imageList.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // bookmarkEditor
      // 
      this.bookmarkEditor.Location = new System.Drawing.Point(3, 238);
      this.bookmarkEditor.Name = "bookmarkEditor";
      this.bookmarkEditor.Size = new System.Drawing.Size(361, 144);
      this.bookmarkEditor.TabIndex = 1;
      this.bookmarkEditor.Visible = false;
      // 
      // profileEditor
      // 
      this.profileEditor.Enabled = false;
      this.profileEditor.Location = new System.Drawing.Point(0, 0);
      this.profileEditor.Name = "profileEditor";
      this.profileEditor.Size = new System.Drawing.Size(365, 174);
      this.profileEditor.TabIndex = 0;
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.okButton.Location = new System.Drawing.Point(456, 406);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 1;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(537, 406);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 2;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // ProfileManagerDialog
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(624, 441);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.splitContainer);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProfileManagerDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Profile Manager";
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel1.PerformLayout();
      this.splitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
