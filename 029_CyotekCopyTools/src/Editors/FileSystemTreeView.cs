/*
 * A WinForms tree view that browses an endpoint's file system lazily. LoadTree builds the root
 * nodes, and every drive or directory node starts with one unnamed placeholder child so that it
 * shows an expand glyph. Expanding a node, whether by the user, by ExpandPath or by LoadChildren,
 * goes through PopulateNode, which swaps the placeholder for real directories and filtered files
 * and raises FolderExpanding and FolderExpanded around the listing. SetNodeImage picks each node's
 * image from the shell's small icons, or from the image key properties when shell icons are off or
 * the lookup fails. Selecting a node copies its path into SelectedPath.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.ExceptionHandler;
using Cyotek.Win32;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Editors;

namespace Cyotek.CopyTools.Editors
{
  [ToolboxItem(false)]
  public class FileSystemTreeView : Cyotek.Windows.Forms.TreeView
  {
    #region Constants

    /// <summary>
    /// Keys into the control's Events list. Each event's add, remove and raise method must use the
    /// same key object.
    /// </summary>
    private static readonly object EventFileImageKeyChanged;

    private static readonly object EventFolderExpanded;

    private static readonly object EventFolderExpanding;

    private static readonly object EventFolderImageKeyChanged;

    private static readonly object EventNodeAdded;

    private static readonly object EventOpenFolderImageKeyChanged;

    private static readonly object EventRootFolderChanged;

    private static readonly object EventSelectedPathChanged;

    private static readonly object EventUseShellIconsChanged;

    #endregion

    #region Fields

    /// <summary>
    /// The endpoint whose file system is shown. When it is null, LoadTree only clears the tree, and
    /// GetIconName reads its definition's options.
    /// </summary>
    private EndPointConfiguration _root;

    private string _fileImageKey;

    /// <summary>
    /// LoadTree creates this from the endpoint only while it is null. After that it is reused, so
    /// assigning a new EndPointConfiguration does not replace it.
    /// </summary>
    private IFileSystem _fileSystem;

    private string _folderImageKey;

    private string _openFolderImageKey;

    private string _selectedPath;

    private bool _useShellIcons;

    /// <summary>
    /// File extension filter applied by IsValidFile. When it is empty or null, every file is shown.
    /// </summary>
    private StringCollection _extensions;

    #endregion

    #region Constructors

    /// <summary>
    /// The keys are created once and shared by all instances. Each one is a distinct object, so a
    /// lookup only matches its own event.
    /// </summary>
    static FileSystemTreeView()
    {
      EventFileImageKeyChanged = new object();
      EventFolderExpanded = new object();
      EventFolderExpanding = new object();
      EventFolderImageKeyChanged = new object();
      EventNodeAdded = new object();
      EventOpenFolderImageKeyChanged = new object();
      EventRootFolderChanged = new object();
      EventSelectedPathChanged = new object();
      EventUseShellIconsChanged = new object();
    }

    /// <summary>
    /// These assignments go through the setters. _useShellIcons starts false, so setting it to true
    /// raises UseShellIconsChanged and runs AdjustFontMetrics during construction.
    /// </summary>
    public FileSystemTreeView()
    {
      this.FileImageKey = "file";
      this.OpenFolderImageKey = "openfolder";
      this.UseShellIcons = true;
      this.FolderImageKey = "folder";
      _extensions = new StringCollection();
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler FileImageKeyChanged
    {
      add => this.Events.AddHandler(EventFileImageKeyChanged, value);
      remove => this.Events.RemoveHandler(EventFileImageKeyChanged, value);
    }

    [Category("Action")]
    public event EventHandler<FileSystemTreeViewEventArgs> FolderExpanded
    {
      add => this.Events.AddHandler(EventFolderExpanded, value);
      remove => this.Events.RemoveHandler(EventFolderExpanded, value);
    }

    [Category("Action")]
    public event EventHandler<FileSystemTreeViewEventArgs> FolderExpanding
    {
      add => this.Events.AddHandler(EventFolderExpanding, value);
      remove => this.Events.RemoveHandler(EventFolderExpanding, value);
    }

    [Category("Property Changed")]
    public event EventHandler FolderImageKeyChanged
    {
      add => this.Events.AddHandler(EventFolderImageKeyChanged, value);
      remove => this.Events.RemoveHandler(EventFolderImageKeyChanged, value);
    }

    [Category("Action")]
    public event EventHandler<FileSystemTreeViewEventArgs> NodeAdded
    {
      add => this.Events.AddHandler(EventNodeAdded, value);
      remove => this.Events.RemoveHandler(EventNodeAdded, value);
    }

    [Category("Property Changed")]
    public event EventHandler OpenFolderImageKeyChanged
    {
      add => this.Events.AddHandler(EventOpenFolderImageKeyChanged, value);
      remove => this.Events.RemoveHandler(EventOpenFolderImageKeyChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler SelectedPathChanged
    {
      add => this.Events.AddHandler(EventSelectedPathChanged, value);
      remove => this.Events.RemoveHandler(EventSelectedPathChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler UseShellIconsChanged
    {
      add => this.Events.AddHandler(EventUseShellIconsChanged, value);
      remove => this.Events.RemoveHandler(EventUseShellIconsChanged, value);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// The setter does not reload the tree. Call LoadTree after assigning a new endpoint.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public EndPointConfiguration EndPointConfiguration
    {
      get => _root;
      set => _root = value;
    }

    /// <summary>
    /// May be replaced or set to null. IsValidFile treats null the same as an empty filter.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StringCollection Extensions
    {
      get => _extensions;
      set => _extensions = value;
    }

    [Category("Appearance")]
    [DefaultValue("file")]
    public string FileImageKey
    {
      get => this._fileImageKey;
      set
      {
        // Assigning the current value raises no event. Nodes already in the tree keep their images
        // until SetNodeImage runs for them again, on expand, collapse or RefreshNodeIcons.
        if (this.FileImageKey != value)
        {
          this._fileImageKey = value;
          this.OnFileImageKeyChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IFileSystem FileSystem
    {
      get => _fileSystem;
      set => _fileSystem = value;
    }

    [Category("Appearance")]
    [DefaultValue("folder")]
    public string FolderImageKey
    {
      get => this._folderImageKey;
      set
      {
        if (this.FolderImageKey != value)
        {
          this._folderImageKey = value;
          this.OnFolderImageKeyChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue("openfolder")]
    public string OpenFolderImageKey
    {
      get => this._openFolderImageKey;
      set
      {
        if (this.OpenFolderImageKey != value)
        {
          this._openFolderImageKey = value;
          this.OnOpenFolderImageKeyChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SelectedPath
    {
      get => this._selectedPath;
      set
      {
        // OnAfterSelect sets this from the selected node. Setting it from code does not select
        // anything; ExpandPath() reads it to do that.
        if (_selectedPath != value)
        {
          this._selectedPath = value;
          this.OnSelectedPathChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool UseShellIcons
    {
      get => this._useShellIcons;
      set
      {
        if (this.UseShellIcons != value)
        {
          this._useShellIcons = value;
          this.OnUseShellIconsChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// SelectedPath must not be null, because the overload splits it.
    /// </summary>
    public bool ExpandPath()
    {
      return this.ExpandPath(this.SelectedPath);
    }

    /// <summary>
    /// Walks the path one segment at a time, looking each segment up by node key in the current
    /// level. For "C:\Data\Logs": "C:" becomes "C:\" and matches a root node, "Data" is populated
    /// and expanded, and "Logs" is expanded, scrolled into view and selected, which returns true. A
    /// segment with no matching node leaves the level unchanged. The result is true only when the
    /// last segment is found.
    /// </summary>
    public bool ExpandPath(string value)
    {
      TreeNodeCollection nodes;
      FileSystemTreeViewNode node;
      var result = false;
      string[] path;
      int index;
      int count;
      string folder;

      this.BeginUpdate();

      // Splits on every separator in IO.Path.DirectorySeparators.
      path = value.Split(IO.Path.DirectorySeparators);
      index = 0;
      count = path.Length;
      nodes = this.Nodes;

      while (index < count)
      {
        folder = path[index];

        // Root nodes are keyed by the entry's full path (see CreateNode). A drive segment such as
        // "C:" therefore needs its trailing backslash to match.
        if ((index == 0) && folder.EndsWith(':'))
        {
          folder += "\\";
        }

        // Below the root, nodes are keyed by entry name. The TreeNodeCollection key lookup ignores
        // case.
        node = nodes[folder] as FileSystemTreeViewNode;

        if (node != null)
        {
          if (index == count - 1)
          {
            // Only drives and directories are expanded. A file node at the end is just revealed
            // and selected.
            if ((node.Type == FileSystemTreeViewNodeType.Drive) || (node.Type == FileSystemTreeViewNodeType.Directory))
            {
              node.Expand();
            }

            node.EnsureVisible();
            this.SelectedNode = node;
            result = true;
          }
          else
          {
            // Populating before Expand gives node.Nodes its real children for the next segment.
            // The placeholder is then gone, so OnBeforeExpand does not list the folder a second
            // time.
            if (this.HasSubDirectory(node))
            {
              this.PopulateNode(node);
            }

            node.Expand();
            nodes = node.Nodes;
          }
        }

        index++;
      }

      this.EndUpdate();

      return result;
    }

    /// <summary>
    /// Fills a node without expanding it. Does nothing for null or for a node that is already
    /// populated.
    /// </summary>
    public void LoadChildren(FileSystemTreeViewNode node)
    {
      if (node != null)
      {
        if (this.HasSubDirectory(node))
        {
          this.PopulateNode(node);
        }
      }
    }

    /// <summary>
    /// Rebuilds the whole tree. A root that fails to load becomes an error node instead of stopping
    /// the loop.
    /// </summary>
    public void LoadTree()
    {
      this.BeginUpdate();
      this.Nodes.Clear();

      if (_root != null)
      {
        if (_fileSystem == null)
        {
          _fileSystem = _root.Definition.CreateFileSystem(_root);
        }

        var roots = this.FileSystem.GetRootDirectories(_root);

        for (var i = 0; i < roots.Length; i++)
        {
          var entry = roots[i];

          try
          {
            // Passing true makes CreateNode key the root by its full path, which ExpandPath relies
            // on.
            this.AddNode(this.Nodes, entry, true);
          }
#pragma warning disable CC0004 // Catch block cannot be empty
#pragma warning disable CA1031 // Do not catch general exception types
          catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
#pragma warning restore CC0004 // Catch block cannot be empty
          {
            // The error node shows the path struck through in maroon, with the innermost exception
            // message as its tooltip.
            this.AddNodeError(this.Nodes, ex, entry.FullPath);
          }
        }
      }

      this.EndUpdate();
    }

    #endregion

    #region Protected Overridden Methods

    /// <summary>
    /// Child folders are keyed by entry name. The listing cannot be cancelled.
    /// </summary>
    protected void AddFolders(DirectoryEntry folder, TreeNode treeNode)
    {
      foreach (var item in this.FileSystem.GetDirectories(folder, DirectoryListOptions.None, CancellationToken.None))
      {
        this.AddNode(treeNode.Nodes, item, false);
      }
    }

    protected override void OnAfterCollapse(TreeViewEventArgs e)
    {
      // Refreshing the image lets a directory switch between its open and closed icon or key.
      base.OnAfterCollapse(e);

      if (e.Node is FileSystemTreeViewNode node)
      {
        this.SetNodeImage(node);
      }
    }

    protected override void OnAfterExpand(TreeViewEventArgs e)
    {
      base.OnAfterExpand(e);

      if (e.Node is FileSystemTreeViewNode node)
      {
        this.SetNodeImage(node);
      }
    }

    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      base.OnAfterSelect(e);

      if (e.Node is FileSystemTreeViewNode node)
      {
        // Raises SelectedPathChanged only when the new path differs from the current one.
        this.SelectedPath = node.Path;
      }
    }

    /// <summary>
    /// Loads the children on first expansion only. Once populated, the node has no placeholder, so
    /// later expansions show the children loaded earlier without listing the folder again.
    /// </summary>
    protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
    {
      if (e.Node is FileSystemTreeViewNode node)
      {
        if (this.HasSubDirectory(node))
        {
          this.PopulateNode(node);

          // An empty folder cancels the expansion, so it never appears expanded with nothing under
          // it. Setting this before calling base lets BeforeExpand subscribers see the cancel
          // flag.
          e.Cancel = node.Nodes.Count == 0;
        }
      }

      base.OnBeforeExpand(e);
    }

    protected virtual void OnFileImageKeyChanged(EventArgs e)
    {
      var handler = (EventHandler)this.Events[EventFileImageKeyChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnFolderExpanded(FileSystemTreeViewEventArgs e)
    {
      var handler = (EventHandler<FileSystemTreeViewEventArgs>)this.Events[EventFolderExpanded];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnFolderExpanding(FileSystemTreeViewEventArgs e)
    {
      var handler = (EventHandler<FileSystemTreeViewEventArgs>)this.Events[EventFolderExpanding];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnFolderImageKeyChanged(EventArgs e)
    {
      var handler = (EventHandler)this.Events[EventFolderImageKeyChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      this.AdjustFontMetrics();
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      // Called after the base handler so that the window handle already exists.
      base.OnHandleCreated(e);
      SystemImageList.AssignImageListToTreeView(this);
    }

    protected virtual void OnNodeAdded(FileSystemTreeViewEventArgs e)
    {
      var handler = (EventHandler<FileSystemTreeViewEventArgs>)this.Events[EventNodeAdded];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnOpenFolderImageKeyChanged(EventArgs e)
    {
      var handler = (EventHandler)this.Events[EventOpenFolderImageKeyChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnRootFolderChanged(EventArgs e)
    {
      // Reloads the tree outside design time before subscribers are notified.
      if (!this.IsDesignTime())
      {
        this.LoadTree();
      }

      var handler = (EventHandler)this.Events[EventRootFolderChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnSelectedPathChanged(EventArgs e)
    {
      var handler = (EventHandler)this.Events[EventSelectedPathChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnUseShellIconsChanged(EventArgs e)
    {
      // Shell icons affect the row height, so the metrics are recomputed.
      this.AdjustFontMetrics();

      var handler = (EventHandler)this.Events[EventUseShellIconsChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Re-applies images through the whole tree. Only the levels that are already loaded are
    /// visited: a node that still holds its placeholder is not descended into. The placeholder
    /// itself is a plain TreeNode, so the cast skips it.
    /// </summary>
    internal void RefreshNodeIcons(TreeNodeCollection nodes)
    {
      foreach (TreeNode treeNode in nodes)
      {
        var node = treeNode as FileSystemTreeViewNode;

        if (node != null)
        {
          this.SetNodeImage(node);
        }

        if (!this.HasSubDirectory(treeNode))
        {
          this.RefreshNodeIcons(treeNode.Nodes);
        }
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// The node's type is Unknown and it has no children, so it can neither be expanded nor
    /// populated.
    /// </summary>
    private void AddNodeError(TreeNodeCollection nodes, Exception ex, string name)
    {
      var node = new FileSystemTreeViewNode
      {
        Text = name,
        Type = FileSystemTreeViewNodeType.Unknown,
        ToolTipText = ex.GetBaseException().Message,
        ForeColor = Color.Maroon,
        NodeFont = new Font(this.Font, FontStyle.Strikeout)
      };

      nodes.Add(node);
    }

    /// <summary>
    /// Adds only the files that pass the Extensions filter, each keyed by name.
    /// </summary>
    private void AddNodeFiles(DirectoryEntry folder, TreeNode e)
    {
      foreach (var item in this.FileSystem.GetFiles(folder, DirectoryListOptions.None, CancellationToken.None))
      {
        if (this.IsValidFile(item))
        {
          this.AddNode(e.Nodes, item, false);
        }
      }
    }

    /// <summary>
    /// The node is added before its image is set and NodeAdded is raised, so handlers see it
    /// already in the tree.
    /// </summary>
    private void AddNode(TreeNodeCollection nodes, FileEntryBase entry, bool loaded)
    {
      var node = this.CreateNode(entry, loaded);

      if (node != null)
      {
        nodes.Add(node);

        this.SetNodeImage(node);
        this.OnNodeAdded(new FileSystemTreeViewEventArgs(entry, node));
      }
    }

    /// <summary>
    /// A directory entry with no parent Directory is treated as a drive. Drives and directories get
    /// one unnamed child, which is exactly what HasSubDirectory detects as "not yet loaded".
    /// </summary>
    private FileSystemTreeViewNode CreateNode(FileEntryBase entry, bool rootNode)
    {
      FileSystemTreeViewNode node;
      FileSystemTreeViewNodeType type;

      if (entry.IsDirectory)
      {
        var directoryEntry = (DirectoryEntry)entry;

        type = directoryEntry.Directory == null ? FileSystemTreeViewNodeType.Drive : FileSystemTreeViewNodeType.Directory;
      }
      else
      {
        type = FileSystemTreeViewNodeType.File;
      }

      node = new FileSystemTreeViewNode
      {
        Text = entry.Name,
        Name = rootNode ? entry.FullPath : entry.Name,
        Type = type
      };

      if ((type == FileSystemTreeViewNodeType.Drive) || (type == FileSystemTreeViewNodeType.Directory))
      {
        node.Nodes.Add(new TreeNode());
      }

      return node;
    }

    /// <summary>
    /// Drives always use the fixed key "drive". Any other type that is not listed, such as Unknown,
    /// throws.
    /// </summary>
    private string DetermineImageKey(FileSystemTreeViewNodeType type, bool expanded)
    {
      string result;

      switch (type)
      {
        case FileSystemTreeViewNodeType.Directory:
          result = expanded ? this.OpenFolderImageKey : this.FolderImageKey;
          break;
        case FileSystemTreeViewNodeType.Drive:
          result = "drive";
          break;
        case FileSystemTreeViewNodeType.File:
          result = this.FileImageKey;
          break;
        default:
          throw new ArgumentException("Invalid node entryType.", nameof(type));
      }

      return result;
    }

    /// <summary>
    /// Returns null or empty paths unchanged; otherwise _root must be set. For endpoints without
    /// relative paths, after NormalizeDirectorySeparators a path that starts with a backslash gets
    /// a second one, so "\server\share" becomes "\\server\share".
    /// </summary>
    private string GetIconName(string path)
    {
      var hasPath = !string.IsNullOrEmpty(path);

      if (hasPath)
      {
        var useRelativePaths = (_root.Definition.Options & EndPointDefinitionOptions.RelativePaths) != 0;

        if (!useRelativePaths)
        {
          path = path.NormalizeDirectorySeparators(default(LinebreakStyle));

          if (path[0] == '\\')
          {
            path = "\\" + path;
          }
        }
      }

      return path;
    }

    /// <summary>
    /// True only while the single child is the unnamed placeholder from CreateNode, which means the
    /// node's contents are not loaded yet.
    /// </summary>
    private bool HasSubDirectory(TreeNode node)
    {
      return (node.Nodes.Count == 1) && string.IsNullOrEmpty(node.Nodes[0].Name);
    }

    /// <summary>
    /// Lower-cases the extension and strips a leading dot, so ".TXT" becomes "txt". This matches
    /// how StringCollection stores its entries, and Contains then compares them as equal strings.
    /// </summary>
    private bool IsValidFile(FileEntry file)
    {
      bool result;
      var extensions = Extensions;
      var extension = String.Intern(file.Extension.ToLowerInvariant());

      if (!string.IsNullOrEmpty(extension) && extension[0] == '.')
      {
        extension = extension.Substring(1);
      }

      if (extensions == null || extensions.Count == 0)
      {
        result = true;
      }
      else
      {
        result = extension != null && extensions.Contains(extension);
      }

      return result;
    }

    private void PopulateNode(FileSystemTreeViewNode node)
    {
      var nodes = node.Nodes;

      // Removes the placeholder, or any earlier children, before listing again.
      nodes.Clear();

      // GetDirectory runs outside the try, so its exceptions reach the caller and no
      // FolderExpanding or FolderExpanded event is raised.
      var folder = this.FileSystem.GetDirectory(null, node.Path);
      var e = new FileSystemTreeViewEventArgs(folder);

      try
      {
        this.OnFolderExpanding(e);
        this.AddFolders(folder, node);
        this.AddNodeFiles(folder, node);
      }
#pragma warning disable CC0004 // Catch block cannot be empty
#pragma warning disable CA1031 // Do not catch general exception types
      catch (UnauthorizedAccessException ex)
#pragma warning restore CA1031 // Do not catch general exception types
#pragma warning restore CC0004 // Catch block cannot be empty
      {
        // Access errors are shown to the user; any other failure goes to ExceptionManager. Either
        // way the node keeps whatever children were added before the failure.
        MessageWindow.Show(ex);
      }
#pragma warning disable CC0004 // Catch block cannot be empty
#pragma warning disable CA1031 // Do not catch general exception types
      catch (Exception ex)
#pragma warning restore CA1031 // Do not catch general exception types
#pragma warning restore CC0004 // Catch block cannot be empty
      {
        ExceptionManager.ProcessUserException(ex, "Folder could not be expanded", "Folder could not be expanded");
      }
      finally
      {
        // Runs even after a failure, so FolderExpanding is always paired with FolderExpanded.
        this.OnFolderExpanded(e);
      }
    }

    private void AdjustFontMetrics()
    {
      if (!this.IsDesignTime())
      {
        // Rows are at least 21 pixels high. A FontHeight of 13 gives 21, and 18 gives 24.
        this.ItemHeight = Math.Max(this.FontHeight + 6, 21);
      }
    }

    private void SetNodeImage(FileSystemTreeViewNode node)
    {
      string key = null;
      int imageIndex = default;
      var type = node.Type;

      // With SHGFI_USEFILEATTRIBUTES the shell chooses the icon from the name and the attributes
      // given here. A non-zero return means fileInfo.iIcon holds an index into the system image
      // list.
      if (this.UseShellIcons)
      {
        var iconName = this.GetIconName(node.Path);
        var fileInfo = default(NativeStructs.SHFILEINFO);
        Win32.NativeConstants.FILE_ATTRIBUTE attributes;

        if (type == FileSystemTreeViewNodeType.File)
        {
          attributes = Win32.NativeConstants.FILE_ATTRIBUTE.FILE_ATTRIBUTE_NORMAL;
        }
        else
        {
          attributes = Win32.NativeConstants.FILE_ATTRIBUTE.FILE_ATTRIBUTE_DIRECTORY;
        }

        var flags = Win32.NativeConstants.SHGFI.SHGFI_ICON | Win32.NativeConstants.SHGFI.SHGFI_SMALLICON | Win32.NativeConstants.SHGFI.SHGFI_USEFILEATTRIBUTES;

        if (node.IsExpanded)
        {
          flags |= Win32.NativeConstants.SHGFI.SHGFI_OPENICON;
        }

        if (NativeMethods.SHGetFileInfo(iconName, attributes, ref fileInfo, (uint)Marshal.SizeOf(fileInfo), flags) != IntPtr.Zero)
        {
          imageIndex = fileInfo.iIcon;
        }
        else
        {
          key = this.DetermineImageKey(type, node.IsExpanded);
        }
      }
      else
      {
        key = this.DetermineImageKey(type, node.IsExpanded);
      }

      // An empty key means the shell lookup succeeded, so the index is used. Otherwise the image
      // key from DetermineImageKey is applied.
      if (string.IsNullOrEmpty(key))
      {
        node.ImageIndex = imageIndex;
        node.SelectedImageIndex = imageIndex;
      }
      else
      {
        node.ImageKey = key;
        node.SelectedImageKey = key;
      }
    }

    #endregion

    /// <summary>
    /// Extension list that normalizes each entry on insert. One leading dot is stripped and the
    /// rest is lower-cased and interned, so ".TXT" is stored as "txt". Null, empty or "." throws
    /// ArgumentNullException. The constructor is internal, so code outside the assembly cannot
    /// create one.
    /// </summary>
    public sealed class StringCollection : Cyotek.Collections.Collection<string>
    {
      #region Constructors

      internal StringCollection()
      {
      }

      #endregion

      #region Protected Overridden Methods

      protected override void InsertItem(int index, string item)
      {
        if (!String.IsNullOrEmpty(item))
        {
          if (item[0] == '.')
            item = item.Substring(1);
        }

        if (String.IsNullOrEmpty(item))
        {
          throw new ArgumentNullException("Extension is not valid.");
        }

        base.InsertItem(index, String.Intern(item.ToLowerInvariant()));
      }

      #endregion
    }
  }
}
