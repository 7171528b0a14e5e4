/*
 * Shows drives, or a chosen set of root folders, as a lazily filled tree of folders and,
 * optionally, files. Each drive or directory node is created with a single unnamed child as a
 * placeholder. Expanding the node, or calling LoadChildren or ExpandPath, replaces that
 * placeholder with the real listing through PopulateTreeNode, which filters entries by the hidden,
 * system and extension settings. Top-level node names hold the full path and lower node names hold
 * the bare name, and ExpandPath relies on this when it walks a path part by part. Changing the
 * root or filter settings rebuilds the whole tree through LoadTree, and selection, expansion and
 * context clicks become folder or file events, SelectedPath updates, icon refreshes and the shell
 * context menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.IO;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// FolderSelect is the default event, so double-clicking the control in the designer wires a
  /// handler for it.
  /// </summary>
  [DefaultEvent("FolderSelect")]
  public class FileSystemTreeView : TreeView
  {
    #region Constants

    /// <summary>
    /// Each static object below is only an identity key into the inherited Events list, one key per
    /// event, so a handler entry exists only for events that have subscribers.
    /// </summary>
    private static readonly object EventFileImageKeyChanged = new object();

    private static readonly object EventFileSelect = new object();

    private static readonly object EventFolderExpanded = new object();

    private static readonly object EventFolderExpanding = new object();

    private static readonly object EventFolderImageKeyChanged = new object();

    private static readonly object EventFolderSelect = new object();

    private static readonly object EventNodeAdded = new object();

    private static readonly object EventOpenFolderImageKeyChanged = new object();

    private static readonly object EventRootFolderChanged = new object();

    private static readonly object EventSelectedPathChanged = new object();

    private static readonly object EventShowFilesChanged = new object();

    private static readonly object EventShowHiddenChanged = new object();

    private static readonly object EventShowShellMenuChanged = new object();

    private static readonly object EventShowSystemChanged = new object();

    private static readonly object EventUseShellIconsChanged = new object();

    #endregion

    #region Fields

    /// <summary>
    /// Allowed file extensions, stored lower-case without the dot; a null or empty collection lets
    /// every file through FileHasCorrectExtension.
    /// </summary>
    private StringCollection _extensions;

    private string _fileImageKey;

    private string _folderImageKey;

    private string _openFolderImageKey;

    /// <summary>
    /// Folders shown at the top level; null or empty means every drive's root directory is shown
    /// instead.
    /// </summary>
    private string[] _rootFolders;

    /// <summary>
    /// Updated when a drive or directory node is selected; selecting a file leaves it unchanged.
    /// </summary>
    private string _selectedPath;

    /// <summary>
    /// Created on the first context click while ShowShellMenu is on, then reused.
    /// </summary>
    private ShellContextMenu _shellContextMenu;

    private bool _showFiles;

    private bool _showHidden;

    private bool _showShellMenu;

    private bool _showSystem;

    private bool _useShellIcons;

    #endregion

    #region Constructors

    /// <summary>
    /// These defaults match the DefaultValue attributes on the properties, so the designer only
    /// serializes values that differ. ShowHidden and ShowSystem stay false and RootFolders stays
    /// null, which means drives are listed.
    /// </summary>
    public FileSystemTreeView()
    {
      _showFiles = true;

      _fileImageKey = "file";
      _folderImageKey = "folder";
      _openFolderImageKey = "openfolder";
      _extensions = new StringCollection();
      _showShellMenu = true;
      _useShellIcons = true;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler FileImageKeyChanged
    {
      add => Events.AddHandler(EventFileImageKeyChanged, value);
      remove => Events.RemoveHandler(EventFileImageKeyChanged, value);
    }

    [Category("Action")]
    public event EventHandler<FileSystemTreeViewEventArgs> FileSelect
    {
      add => Events.AddHandler(EventFileSelect, value);
      remove => Events.RemoveHandler(EventFileSelect, value);
    }

    /// <summary>
    /// Raised by PopulateTreeNode after it lists an existing directory, even when the listing
    /// threw.
    /// </summary>
    [Category("Action")]
    public event EventHandler<FileSystemTreeViewEventArgs> FolderExpanded
    {
      add => Events.AddHandler(EventFolderExpanded, value);
      remove => Events.RemoveHandler(EventFolderExpanded, value);
    }

    /// <summary>
    /// Raised before the listing; an exception from a handler is caught and shown, and the folders
    /// and files are then not added.
    /// </summary>
    [Category("Action")]
    public event EventHandler<FileSystemTreeViewEventArgs> FolderExpanding
    {
      add => Events.AddHandler(EventFolderExpanding, value);
      remove => Events.RemoveHandler(EventFolderExpanding, value);
    }

    [Category("Property Changed")]
    public event EventHandler FolderImageKeyChanged
    {
      add => Events.AddHandler(EventFolderImageKeyChanged, value);
      remove => Events.RemoveHandler(EventFolderImageKeyChanged, value);
    }

    [Category("Action")]
    public event EventHandler<FileSystemTreeViewEventArgs> FolderSelect
    {
      add => Events.AddHandler(EventFolderSelect, value);
      remove => Events.RemoveHandler(EventFolderSelect, value);
    }

    /// <summary>
    /// Raised for each node that passes the access check and is added, top-level ones included;
    /// error nodes do not raise it.
    /// </summary>
    [Category("Action")]
    public event EventHandler<FileSystemTreeViewEventArgs> NodeAdded
    {
      add => Events.AddHandler(EventNodeAdded, value);
      remove => Events.RemoveHandler(EventNodeAdded, value);
    }

    [Category("Property Changed")]
    public event EventHandler OpenFolderImageKeyChanged
    {
      add => Events.AddHandler(EventOpenFolderImageKeyChanged, value);
      remove => Events.RemoveHandler(EventOpenFolderImageKeyChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler RootFolderChanged
    {
      add => Events.AddHandler(EventRootFolderChanged, value);
      remove => Events.RemoveHandler(EventRootFolderChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler SelectedPathChanged
    {
      add => Events.AddHandler(EventSelectedPathChanged, value);
      remove => Events.RemoveHandler(EventSelectedPathChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowFilesChanged
    {
      add => Events.AddHandler(EventShowFilesChanged, value);
      remove => Events.RemoveHandler(EventShowFilesChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowHiddenChanged
    {
      add => Events.AddHandler(EventShowHiddenChanged, value);
      remove => Events.RemoveHandler(EventShowHiddenChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowShellMenuChanged
    {
      add => Events.AddHandler(EventShowShellMenuChanged, value);
      remove => Events.RemoveHandler(EventShowShellMenuChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowSystemChanged
    {
      add => Events.AddHandler(EventShowSystemChanged, value);
      remove => Events.RemoveHandler(EventShowSystemChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler UseShellIconsChanged
    {
      add => Events.AddHandler(EventUseShellIconsChanged, value);
      remove => Events.RemoveHandler(EventUseShellIconsChanged, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Replacing or editing this collection does not reload the tree; the filter only affects
    /// folders listed afterwards.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StringCollection Extensions
    {
      get => _extensions;
      set => _extensions = value;
    }

    [DefaultValue("file")]
    [Category("Appearance")]
    public string FileImageKey
    {
      get => _fileImageKey;
      set
      {
        if (_fileImageKey != value)
        {
          _fileImageKey = value;
          OnFileImageKeyChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue("folder")]
    [Category("Appearance")]
    public string FolderImageKey
    {
      get => _folderImageKey;
      set
      {
        if (_folderImageKey != value)
        {
          _folderImageKey = value;
          OnFolderImageKeyChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue("openfolder")]
    [Category("Appearance")]
    public string OpenFolderImageKey
    {
      get => _openFolderImageKey;
      set
      {
        if (_openFolderImageKey != value)
        {
          _openFolderImageKey = value;
          OnOpenFolderImageKeyChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// The setter compares references: assigning a new array reloads the tree even when its
    /// contents are the same, while editing the current array in place does not.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string[] RootFolders
    {
      get => _rootFolders;
      set
      {
        if (_rootFolders != value)
        {
          _rootFolders = value;
          OnRootFolderChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Setting this only stores the value and raises SelectedPathChanged; call ExpandPath to find
    /// and select the matching node.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SelectedPath
    {
      get => _selectedPath;
      set
      {
        if (_selectedPath != value)
        {
          _selectedPath = value;
          OnSelectedPathChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Changing this, ShowHidden, ShowSystem or RootFolders rebuilds the whole tree through
    /// LoadTree, which discards every expanded and loaded node.
    /// </summary>
    [DefaultValue(true)]
    [Category("Behavior")]
    public bool ShowFiles
    {
      get => _showFiles;
      set
      {
        if (_showFiles != value)
        {
          _showFiles = value;
          OnShowFilesChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    [Category("Behavior")]
    public bool ShowHidden
    {
      get => _showHidden;
      set
      {
        if (_showHidden != value)
        {
          _showHidden = value;
          OnShowHiddenChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(true)]
    [Category("Behavior")]
    public bool ShowShellMenu
    {
      get => _showShellMenu;
      set
      {
        if (_showShellMenu != value)
        {
          _showShellMenu = value;
          OnShowShellMenuChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    [Category("Behavior")]
    public bool ShowSystem
    {
      get => _showSystem;
      set
      {
        if (_showSystem != value)
        {
          _showSystem = value;
          OnShowSystemChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// A change only recomputes the item height; existing nodes keep their current images until
    /// their icons are refreshed.
    /// </summary>
    [DefaultValue(true)]
    [Category("Behavior")]
    public bool UseShellIcons
    {
      get => _useShellIcons;
      set
      {
        if (UseShellIcons != value)
        {
          _useShellIcons = value;
          OnUseShellIconsChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Uses SelectedPath, which must not be null because the path is split into parts.
    /// </summary>
    public bool ExpandPath()
    {
      return this.ExpandPath(this.SelectedPath);
    }

    /// <summary>
    /// Walks the path one part at a time. For example, "C:\Windows\System32" splits into "C:",
    /// "Windows" and "System32". The first becomes "C:\" to match a drive node named by its full
    /// root path, and later parts are matched against child names. Intermediate nodes are filled
    /// and expanded. The last node is expanded if it is a folder, then scrolled into view and
    /// selected. Returns true only when the final part is found.
    /// </summary>
    public bool ExpandPath(string value)
    {
      bool result;
      TreeNodeCollection nodesCollection;
      string[] parts;
      string part;
      FileSystemTreeViewNode partNode;
      int totalParts;
      int index;

      // Paired with EndUpdate at the end, so the repeated expansions repaint once.
      this.BeginUpdate();

      nodesCollection = this.Nodes;
      parts = value.Split(Cyotek.IO.Path.DirectorySeparators);
      result = false;
      totalParts = parts.Length;
      index = 0;
      while (index < totalParts)
      {
        part = parts[index];

        // Only the first part gets the separator, because only top-level nodes are named with a
        // full path.
        if (index == 0 && part.EndsWith(':'))
        {
          part += "\\";
        }

        // A part with no matching node is skipped, and the next part is looked up in the same
        // collection, so the walk carries on rather than stopping.
        partNode = nodesCollection[part] as FileSystemTreeViewNode;

        if (partNode != null)
        {
          if (index == totalParts - 1)
          {
            if (partNode.Type == FileSystemTreeViewNodeType.Drive || partNode.Type == FileSystemTreeViewNodeType.Directory)
            {
              partNode.Expand();
            }

            partNode.EnsureVisible();
            // Selecting the node runs OnAfterSelect, which updates SelectedPath and raises
            // FolderSelect or FileSelect.
            this.SelectedNode = partNode;
            result = true;
            break;
          }

          // Children are loaded before descending, because an unfilled node holds only the
          // nameless placeholder and the next part could not be found among its children.
          if (this.IsPlaceholder(partNode))
          {
            this.PopulateTreeNode(partNode);
          }

          partNode.Expand();

          nodesCollection = partNode.Nodes;
        }

        index++;
      }

      this.EndUpdate();

      return result;
    }

    /// <summary>
    /// Fills the node without expanding it; does nothing for null or already-filled nodes.
    /// </summary>
    public void LoadChildren(FileSystemTreeViewNode node)
    {
      if (node != null)
      {
        if (this.IsPlaceholder(node))
        {
          this.PopulateTreeNode(node);
        }
      }
    }

    /// <summary>
    /// Does nothing in the designer. Otherwise it clears all nodes and adds each drive's root or
    /// each RootFolders entry as a top-level node, named by full path and given a placeholder
    /// child.
    /// </summary>
    public void LoadTree()
    {
      if (!this.IsDesignTime())
      {
        this.BeginUpdate();
        this.Nodes.Clear();

        if (this.RootFolders == null || this.RootFolders.Length == 0)
        {
          DriveInfo[] drives;

          drives = DriveInfo.GetDrives();

          for (int index = 0; index < drives.Length; index++)
          {
            DriveInfo driveInfo;

            driveInfo = drives[index];

            this.AddFilesystemInfo(this.Nodes, driveInfo.RootDirectory, true);
          }
        }
        else
        {
          // A folder whose DirectoryInfo or node creation throws becomes a struck-through error
          // node instead of stopping the rest of the load.
          foreach (string folder in this.RootFolders)
          {
            try
            {
              this.AddFilesystemInfo(this.Nodes, new DirectoryInfo(folder), true);
            }
            catch (Exception ex)
            {
              this.AddErrorNode(this.Nodes, ex, folder);
            }
          }
        }

        this.EndUpdate();
      }
    }

    /// <summary>
    /// Lists subdirectories, drops hidden or system ones according to the settings, and adds each
    /// with its bare name as Name plus a placeholder child. Exceptions from GetDirectories
    /// propagate to PopulateTreeNode, which reports them.
    /// </summary>
    protected void AddFolders(DirectoryInfo parent, TreeNode treeNode)
    {
      DirectoryInfo[] folders;

      folders = parent.GetDirectories();

      for (int index = 0; index < folders.Length; index++)
      {
        DirectoryInfo folder;

        folder = folders[index];

        if (this.IncludeFileSystemInfo(folder))
        {
          this.AddFilesystemInfo(treeNode.Nodes, folder, false);
        }
      }
    }

    /// <summary>
    /// By the time a collapse or expand event fires, IsExpanded already reflects the new state, so
    /// refreshing the icons swaps between the open and closed folder images.
    /// </summary>
    protected override void OnAfterCollapse(TreeViewEventArgs e)
    {
      FileSystemTreeViewNode treeNode;

      treeNode = e.Node as FileSystemTreeViewNode;

      if (treeNode != null)
      {
        this.UpdateNodeIcons(treeNode);
      }

      base.OnAfterCollapse(e);
    }

    /// <summary>
    /// Same icon refresh as after a collapse, now picking the open variant.
    /// </summary>
    protected override void OnAfterExpand(TreeViewEventArgs e)
    {
      FileSystemTreeViewNode treeNode;

      treeNode = e.Node as FileSystemTreeViewNode;

      if (treeNode != null)
      {
        this.UpdateNodeIcons(treeNode);
      }

      base.OnAfterExpand(e);
    }

    /// <summary>
    /// Base runs first, so ordinary AfterSelect handlers see the selection before FolderSelect or
    /// FileSelect. Drive and directory nodes update SelectedPath, file nodes only raise FileSelect,
    /// and Unknown nodes raise nothing.
    /// </summary>
    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      FileSystemTreeViewNode treeNode;

      base.OnAfterSelect(e);

      treeNode = e.Node as FileSystemTreeViewNode;

      if (treeNode != null)
      {
        string path;

        path = treeNode.Path;

        switch (treeNode.Type)
        {
          case FileSystemTreeViewNodeType.Drive:
          case FileSystemTreeViewNodeType.Directory:
            this.SelectedPath = path;

            // The folder event gets a fresh DirectoryInfo built from the node's path.
            this.OnFolderSelect(new FileSystemTreeViewEventArgs(new DirectoryInfo(path), treeNode));
            break;
          case FileSystemTreeViewNodeType.File:
            this.OnFileSelect(new FileSystemTreeViewEventArgs(new FileInfo(path), treeNode));
            break;
        }
      }
    }

    /// <summary>
    /// Fills a placeholder node just before it opens. If the listing produced no children (an
    /// empty, fully filtered, missing or unreadable folder), the expansion is cancelled, and
    /// because the placeholder was removed the node no longer shows as expandable.
    /// </summary>
    protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
    {
      FileSystemTreeViewNode node;

      node = e.Node as FileSystemTreeViewNode;

      if (node != null && this.IsPlaceholder(node))
      {
        this.PopulateTreeNode(node);

        e.Cancel = node.Nodes.Count == 0;
      }

      base.OnBeforeExpand(e);
    }

    /// <summary>
    /// Each On method below for a custom event fetches its delegate from Events by key and returns
    /// when nothing is subscribed.
    /// </summary>
    protected virtual void OnFileImageKeyChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventFileImageKeyChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnFileSelect(FileSystemTreeViewEventArgs e)
    {
      EventHandler<FileSystemTreeViewEventArgs> handler;

      handler = (EventHandler<FileSystemTreeViewEventArgs>)this.Events[EventFileSelect];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnFolderExpanded(FileSystemTreeViewEventArgs e)
    {
      EventHandler<FileSystemTreeViewEventArgs> handler;

      handler = (EventHandler<FileSystemTreeViewEventArgs>)this.Events[EventFolderExpanded];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnFolderExpanding(FileSystemTreeViewEventArgs e)
    {
      EventHandler<FileSystemTreeViewEventArgs> handler;

      handler = (EventHandler<FileSystemTreeViewEventArgs>)this.Events[EventFolderExpanding];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnFolderImageKeyChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventFolderImageKeyChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnFolderSelect(FileSystemTreeViewEventArgs e)
    {
      EventHandler<FileSystemTreeViewEventArgs> handler;

      handler = this.Events[EventFolderSelect] as EventHandler<FileSystemTreeViewEventArgs>;

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    /// <summary>
    /// Item height depends on FontHeight, so it is recomputed after the font changes.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.UpdateItemHeight();
    }

    /// <summary>
    /// Runs each time the window handle is created, so the image list is attached again if the
    /// handle is recreated.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      SystemImageList.AssignImageListToTreeView(this);
    }

    protected virtual void OnNodeAdded(FileSystemTreeViewEventArgs e)
    {
      EventHandler<FileSystemTreeViewEventArgs> handler;

      handler = (EventHandler<FileSystemTreeViewEventArgs>)this.Events[EventNodeAdded];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    /// <summary>
    /// Shows the Windows shell menu for the clicked item at the current cursor position. Drives and
    /// directories pass a DirectoryInfo, files pass a FileInfo, and error nodes get no menu.
    /// </summary>
    protected override void OnNodeContextClick(TreeViewEventArgs e)
    {
      FileSystemTreeViewNode treeNode;

      base.OnNodeContextClick(e);

      if (this.ShowShellMenu)
      {
        treeNode = e.Node as FileSystemTreeViewNode;

        if (treeNode != null)
        {
          if (this._shellContextMenu == null)
          {
            this._shellContextMenu = new ShellContextMenu();
          }

          switch (treeNode.Type)
          {
            case FileSystemTreeViewNodeType.Drive:
            case FileSystemTreeViewNodeType.Directory:
              this._shellContextMenu.ShowContextMenu(new[] { new DirectoryInfo(treeNode.Path) }, Cursor.Position);
              break;
            case FileSystemTreeViewNodeType.File:
              this._shellContextMenu.ShowContextMenu(new[] { new FileInfo(treeNode.Path) }, Cursor.Position);
              break;
          }
        }
      }
    }

    protected virtual void OnOpenFolderImageKeyChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventOpenFolderImageKeyChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    /// <summary>
    /// The tree is reloaded before subscribers are told, so handlers already see the new nodes; the
    /// ShowFiles, ShowHidden and ShowSystem handlers follow the same order.
    /// </summary>
    protected virtual void OnRootFolderChanged(EventArgs e)
    {
      this.LoadTree();

      EventHandler handler;

      handler = (EventHandler)this.Events[EventRootFolderChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnSelectedPathChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventSelectedPathChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnShowFilesChanged(EventArgs e)
    {
      this.LoadTree();

      EventHandler handler;

      handler = (EventHandler)this.Events[EventShowFilesChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnShowHiddenChanged(EventArgs e)
    {
      this.LoadTree();

      EventHandler handler;

      handler = (EventHandler)this.Events[EventShowHiddenChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnShowShellMenuChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventShowShellMenuChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnShowSystemChanged(EventArgs e)
    {
      this.LoadTree();

      EventHandler handler;

      handler = (EventHandler)this.Events[EventShowSystemChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    protected virtual void OnUseShellIconsChanged(EventArgs e)
    {
      this.UpdateItemHeight();

      EventHandler handler;

      handler = (EventHandler)this.Events[EventUseShellIconsChanged];

      if (handler == null)
      {
        return;
      }

      handler(this, e);
    }

    /// <summary>
    /// Refreshes icons through a whole subtree, for example after image keys change. Children of
    /// unfilled nodes are skipped, so the nameless placeholder is never visited, and plain
    /// TreeNodes are descended into but not updated.
    /// </summary>
    internal void UpdateNodeImages(TreeNodeCollection nodes)
    {
      foreach (TreeNode childNode in nodes)
      {
        FileSystemTreeViewNode treeNode;

        treeNode = childNode as FileSystemTreeViewNode;

        if (treeNode != null)
        {
          this.UpdateNodeIcons(treeNode);
        }

        if (!this.IsPlaceholder(childNode))
        {
          this.UpdateNodeImages(childNode.Nodes);
        }
      }
    }

    /// <summary>
    /// The error node has an empty Name and Unknown type, so ExpandPath cannot match it by key. Its
    /// tooltip shows the innermost exception's message, and its strikeout font is derived from the
    /// control's current font.
    /// </summary>
    private void AddErrorNode(TreeNodeCollection targetNodes, Exception ex, string folder)
    {
      targetNodes.Add(new FileSystemTreeViewNode
      {
        Text = folder,
        Type = FileSystemTreeViewNodeType.Unknown,
        ToolTipText = ex.GetBaseException().Message,
        ForeColor = Color.Maroon,
        NodeFont = new Font(this.Font, FontStyle.Strikeout)
      });
    }

    /// <summary>
    /// Files are listed only when ShowFiles is set (the local named checkExtensions holds that
    /// flag), and each must pass the hidden, system and extension filters. PopulateTreeNode calls
    /// this after AddFolders, so in an unsorted tree files follow folders.
    /// </summary>
    private void AddFiles(DirectoryInfo parent, TreeNode treeNode)
    {
      int index;
      FileInfo[] files;
      bool checkExtensions;

      checkExtensions = this.ShowFiles;

      if (checkExtensions)
      {
        files = parent.GetFiles();

        for (index = 0; index < files.Length; index++)
        {
          FileInfo file;

          file = files[index];

          if (this.FileHasCorrectExtension(file))
          {
            this.AddFilesystemInfo(treeNode.Nodes, file, false);
          }
        }
      }
    }

    /// <summary>
    /// Items that fail the access check come back null and are left out silently. The node is added
    /// before its icon is set and before NodeAdded is raised, so handlers receive a node already in
    /// the tree.
    /// </summary>
    private void AddFilesystemInfo(TreeNodeCollection targetNodes, FileSystemInfo info, bool addPlaceholder)
    {
      FileSystemTreeViewNode node;

      node = this.CreateFileSystemInfoNode(info, addPlaceholder);

      if (node != null)
      {
        targetNodes.Add(node);

        this.UpdateNodeIcons(node);

        this.OnNodeAdded(new FileSystemTreeViewEventArgs(info, node));
      }
    }

    /// <summary>
    /// Both filters must pass; for example, an item that is both hidden and system appears only
    /// when ShowHidden and ShowSystem are both true.
    /// </summary>
    private bool IncludeFileSystemInfo(FileSystemInfo info)
    {
      return (this.ShowHidden || (info.Attributes & FileAttributes.Hidden) == 0) && (this.ShowSystem || (info.Attributes & FileAttributes.System) == 0);
    }

    /// <summary>
    /// The checkChildren flag only chooses Name: full path for top-level nodes, bare name
    /// otherwise. Every drive or directory gets the placeholder either way. A directory with no
    /// parent, such as "C:\", becomes a Drive, while a RootFolders entry such as "D:\Data" becomes
    /// a Directory.
    /// </summary>
    private FileSystemTreeViewNode CreateFileSystemInfoNode(FileSystemInfo info, bool checkChildren)
    {
      FileSystemTreeViewNode result;

      if (Cyotek.IO.Path.HasAccess(info))
      {
        FileSystemTreeViewNodeType type;

        if (((FileAttributes)info.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
        {
          DirectoryInfo dir;

          dir = (DirectoryInfo)info;
          type = dir.Parent == null ? FileSystemTreeViewNodeType.Drive : FileSystemTreeViewNodeType.Directory;
        }
        else
        {
          type = FileSystemTreeViewNodeType.File;
        }

        result = new FileSystemTreeViewNode
        {
          Text = info.Name,
          Name = checkChildren ? info.FullName : info.Name,
          Type = type
        };

        if (type == FileSystemTreeViewNodeType.Directory || type == FileSystemTreeViewNodeType.Drive)
        {
          // The nameless child is the placeholder that IsPlaceholder detects and PopulateTreeNode
          // removes; it also makes the node show as expandable.
          result.Nodes.Add(new TreeNode());
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Drives always use the fixed "drive" key, and folders use the open key while expanded. The
    /// Unknown type, used by error nodes, throws ArgumentException.
    /// </summary>
    private string DetermineIconKey(FileSystemTreeViewNodeType nodeType, bool nodeExpanded)
    {
      string result;

      switch (nodeType)
      {
        case FileSystemTreeViewNodeType.Directory:
          result = nodeExpanded ? this.OpenFolderImageKey : this.FolderImageKey;
          break;
        case FileSystemTreeViewNodeType.Drive:
          result = @"drive";
          break;
        case FileSystemTreeViewNodeType.File:
          result = this.FileImageKey;
          break;
        default:
          throw new ArgumentException(Exceptions.ArgumentInvalidValue, nameof(nodeType));
      }

      return result;
    }

    /// <summary>
    /// A node counts as unfilled when its only child has no name; real children always carry a
    /// non-empty name from CreateFileSystemInfoNode.
    /// </summary>
    private bool IsPlaceholder(TreeNode childNode)
    {
      return childNode.Nodes.Count == 1 && string.IsNullOrEmpty(childNode.Nodes[0].Name);
    }

    /// <summary>
    /// Clearing first means the placeholder is gone whatever happens next. A missing directory
    /// leaves no children, and an exception leaves only what was added before it, such as folders
    /// but no files. Exceptions are shown through MessageWindow rather than propagated, and
    /// FolderExpanded is still raised from the finally block.
    /// </summary>
    private void PopulateTreeNode(FileSystemTreeViewNode treeNode)
    {
      DirectoryInfo result;

      treeNode.Nodes.Clear();

      result = new DirectoryInfo(treeNode.Path);

      if (result.Exists)
      {
        FileSystemTreeViewEventArgs e;

        e = new FileSystemTreeViewEventArgs(result);

        try
        {
          this.OnFolderExpanding(e);

          this.AddFolders(result, treeNode);
          this.AddFiles(result, treeNode);
        }
        catch (UnauthorizedAccessException ex)
        {
          MessageWindow.Show(ex);
        }
        catch (Exception ex)
        {
          MessageWindow.Show(ex);
        }
        finally
        {
          this.OnFolderExpanded(e);
        }
      }
    }

    private void UpdateItemHeight()
    {
      if (this.IsDesignTime())
      {
        return;
      }

      // For example, FontHeight 13 gives 19, so the minimum of 21 applies, while FontHeight 18
      // gives 24. The check above skips this in the designer.
      this.ItemHeight = Math.Max(this.FontHeight + 6, 21);
    }

    /// <summary>
    /// With shell icons on, asks the shell for a small icon index by path and attributes. On
    /// failure, or with shell icons off, it falls back to the key from DetermineIconKey. The same
    /// value is set for the normal and the selected image.
    /// </summary>
    private void UpdateNodeIcons(FileSystemTreeViewNode treeNode)
    {
      string iconKey;
      int iconIndex;
      FileSystemTreeViewNodeType nodeType;

      nodeType = treeNode.Type;

      iconKey = null;
      iconIndex = 0;

      if (UseShellIcons)
      {
        NativeConstants.FILE_ATTRIBUTE attributes;
        NativeStructs.SHFILEINFO shfi;
        NativeConstants.SHGFI shgfi;

        shfi = new NativeStructs.SHFILEINFO();

        // Files are described as normal files; everything else, drives included, is described as a
        // directory.
        attributes = nodeType == FileSystemTreeViewNodeType.File ? NativeConstants.FILE_ATTRIBUTE.FILE_ATTRIBUTE_NORMAL : NativeConstants.FILE_ATTRIBUTE.FILE_ATTRIBUTE_DIRECTORY;

        // SHGFI_USEFILEATTRIBUTES makes the shell derive the icon from the given attributes and
        // name instead of reading the item itself.
        shgfi = NativeConstants.SHGFI.SHGFI_ICON | NativeConstants.SHGFI.SHGFI_USEFILEATTRIBUTES | NativeConstants.SHGFI.SHGFI_SMALLICON;

        // Expanded folders request the open variant of the icon.
        if (treeNode.IsExpanded)
        {
          shgfi |= NativeConstants.SHGFI.SHGFI_OPENICON;
        }

        // A non-zero return means success, and shfi.iIcon then holds the icon's index.
        if (NativeMethods.SHGetFileInfo(treeNode.Path, attributes, ref shfi, (uint)Marshal.SizeOf(shfi), shgfi) != IntPtr.Zero)
        {
          iconIndex = shfi.iIcon;
        }
        else
        {
          iconKey = this.DetermineIconKey(nodeType, treeNode.IsExpanded);
        }
      }
      else
      {
        iconKey = this.DetermineIconKey(nodeType, treeNode.IsExpanded);
      }

      // A shell success leaves iconKey null, so the shell index is used. This branch also catches
      // an empty image-key property, which then gives index 0.
      if (string.IsNullOrEmpty(iconKey))
      {
        treeNode.ImageIndex = iconIndex;
        treeNode.SelectedImageIndex = iconIndex;
      }
      else
      {
        treeNode.ImageKey = iconKey;
        treeNode.SelectedImageKey = iconKey;
      }
    }

    /// <summary>
    /// For example, "Photo.JPG" gives ".jpg" and then "jpg", which matches an entry added as
    /// ".Jpg". A file with no extension yields an empty string and passes only when the list is
    /// null or empty, because the collection never holds empty items. Hidden and system files are
    /// rejected first.
    /// </summary>
    private bool FileHasCorrectExtension(FileInfo file)
    {
      bool result;

      if (this.IncludeFileSystemInfo(file))
      {
        StringCollection ex;
        string extension;

        ex = this.Extensions;
        extension = string.Intern(file.Extension.ToLowerInvariant());

        if (!string.IsNullOrEmpty(extension) && extension[0] == '.')
        {
          extension = extension.Substring(1);
        }

        result = ex == null || ex.Count == 0 || ex.Contains(extension);
      }
      else
      {
        result = false;
      }

      return result;
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Normalises extensions as they are inserted: one leading dot is removed, and the rest is
    /// lower-cased and interned, so ".TXT" becomes "txt". Null, empty and a lone "." are rejected
    /// with ArgumentNullException. The internal constructor stops outside code from creating one,
    /// though the Extensions setter accepts null.
    /// </summary>
    public sealed class StringCollection : Collection<string>
    {
      internal StringCollection()
      {
      }

      #region Overrides

      protected override void InsertItem(int index, string item)
      {
        if (!string.IsNullOrEmpty(item))
        {
          const char testChar = '.';

          if (item[0] == testChar)
          {
            item = item.Substring(1);
          }
        }

        if (string.IsNullOrEmpty(item))
        {
          throw new ArgumentNullException(Exceptions.ExtensionCannotBeNull);
        }

        base.InsertItem(index, string.Intern(item.ToLowerInvariant()));
      }

      #endregion
    }

    #endregion
  }
}
