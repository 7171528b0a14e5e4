/*
 * Shows an endpoint's file system as a checkable tree and lets the user build a list of path
 * filters by ticking nodes. The caller sets Filters (the editable list) and ReadOnlyFilters (fixed
 * patterns split into directory and file sets) before showing the dialog, and OnLoad then builds
 * the file system from the configuration and fills the tree. As each node is added, nodes matching
 * a read-only pattern, or lying under a locked parent, are greyed, checked and locked, while the
 * others are checked if a current filter matches them. Each user tick becomes a relative pattern
 * added to or removed from a working copy, which OK sorts and publishes through Filters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  public class ConfigureFiltersDialog : Dialog
  {
    #region Fields

    private readonly WildcardPatternMatcher _matcher;

    /// <summary>
    /// Stays null when the parameterless constructor is used, yet OnLoad and AfterCheck dereference
    /// it, so the dialog must be built with a configuration.
    /// </summary>
    private readonly EndPointConfiguration _config;

    private IFileSystem _fileSystem;

    private FilterCollection _filters;

    private FilterCollection _inclusionFilters;

    private FilterCollection _exclusionFilters;

    private FilterCollection _readOnlyFilters;

    /// <summary>
    /// Set while the code changes a node's check state itself, so AfterCheck ignores those changes.
    /// </summary>
    private bool _updating;

    /// <summary>
    /// Working copy that AfterCheck edits; Filters is replaced only on OK, so cancelling leaves the
    /// caller's collection untouched.
    /// </summary>
    private FilterCollection _currentFilters;

    private IContainer components;

    private FileSystemTreeView fileSystemTreeView;

    private Button okButton;

    private Button closeButton;

    private ImageList _nodeImages;

    #endregion Fields

    #region Constructors

    public ConfigureFiltersDialog()
    {
      this.InitializeComponent();

      this._matcher = new WildcardPatternMatcher();
      // Starts empty so ticks still record filters when Filters is never set.
      this._currentFilters = new FilterCollection();
    }

    public ConfigureFiltersDialog(EndPointConfiguration config)
      : this()
    {
      this._config = config;
    }

    #endregion Constructors

    #region Properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public FilterCollection Filters
    {
      get => this._filters;
      set
      {
        this._filters = value;
        // Copies the incoming list so edits stay out of value until OK.
        this._currentFilters = new FilterCollection(value);
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public FilterCollection ReadOnlyFilters
    {
      get => this._readOnlyFilters;
      set
      {
        this._readOnlyFilters = value;
        // Directory patterns become the exclusion set and file patterns the inclusion set;
        // IsMatch(FileEntryBase) picks one by the entry's directory attribute.
        this._exclusionFilters = new FilterCollection(FileSystemFiltering.GetDirectoryFilters(value));
        this._inclusionFilters = new FilterCollection(FileSystemFiltering.GetFileFilters(value));
      }
    }

    #endregion Properties

    #region  Methods

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.components?.Dispose();

        this._matcher?.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <inheritdoc />
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this._fileSystem = this._config.Definition.CreateFileSystem(this._config);

      this.fileSystemTreeView.UseShellIcons = ((CopyToolsAppSettings)ServiceManager.Current.Settings).UseShellIcons;

      // Built-in icons are registered under keys and attached only when shell icons are turned
      // off.
      if (!this.fileSystemTreeView.UseShellIcons)
      {
        this._nodeImages.Images.Add(ResourceStrings.xh(17469), Icons.FolderBrowserFolder);
        this._nodeImages.Images.Add(ResourceStrings.xh(17484), Icons.FolderBrowserOpenFolder);
        this._nodeImages.Images.Add(ResourceStrings.xh(17501), Icons.FolderBrowserFile);
        this._nodeImages.Images.Add(ResourceStrings.xh(17495), Icons.Drive);

        this.fileSystemTreeView.ImageList = this._nodeImages;
      }

      // render
      this.fileSystemTreeView.FileSystem = this._fileSystem;
      this.fileSystemTreeView.EndPointConfiguration = this._config;
      this.fileSystemTreeView.LoadTree();
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;

      this.Close();
    }

    private void FileSystemTreeView_AfterCheck(object sender, TreeViewEventArgs e)
    {
      if (!this._updating)
      {
        FileSystemTreeViewNode node;

        node = (FileSystemTreeViewNode)e.Node;

        // Root nodes and locked nodes take the else branch, which undoes the tick.
        if (node != null && node.Parent != null && !node.IsExcluded)
        {
          string[] locations;
          string junction;
          bool isDirectory;
          string filter;

          filter = node.Path;
          isDirectory = !(node.Type == FileSystemTreeViewNodeType.File);
          locations = this._config.Definition.GetLocations(this._config);

          // normalize the path by removing any base locations
          for (int i = 0; i < locations.Length; i++)
          {
            junction = locations[i];

            if (filter.StartsWith(junction))
            {
              filter = filter.Substring(junction.Length);

              break;
            }
          }

          // With '\' as separator, a folder "Docs" becomes "Docs\*" to cover its contents, and a
          // file "\a.txt" becomes "a.txt".
          if (isDirectory)
          {
            filter = filter.TrimEnd(this._fileSystem.DirectorySeparators) + this._fileSystem.DirectorySeparator + "*";
          }
          else
          {
            filter = filter.TrimStart(this._fileSystem.DirectorySeparators);
          }

          if (node.Checked)
          {
            // add filter
            if (!this._currentFilters.Contains(filter))
            {
              this._currentFilters.Add(filter);
            }
          }
          // remove filter
          else if (this._currentFilters.Contains(filter))
          {
            this._currentFilters.Remove(filter);
          }
        }
        else
        {
          // the node is locked, so reverse back the state of the node
          this._updating = true;
          // A locked node is forced back to checked, and a root node to its IsExcluded state;
          // _updating stops this change from re-entering the handler.
          node.Checked = node.IsExcluded;
          this._updating = false;
          SystemSounds.Exclamation.Play();
        }
      }
    }

    /// <summary>
    /// Pairs with BeginAction in FolderExpanding to bracket each folder expansion.
    /// </summary>
    private void FileSystemTreeView_FolderExpanded(object sender, FileSystemTreeViewEventArgs e)
    {
      this.EndAction();
    }

    private void FileSystemTreeView_FolderExpanding(object sender, FileSystemTreeViewEventArgs e)
    {
      this.BeginAction();
    }

    private void FileSystemTreeView_NodeAdded(object sender, FileSystemTreeViewEventArgs e)
    {
      // With Filters unset, nodes keep their default check state and none are locked.
      if (this.Filters != null)
      {
        if (e.Node.Parent != null)
        {
          try
          {
            this._updating = true;

            // Locking cascades, because each new child checks its parent's IsExcluded flag.
            if (this.IsMatch(e.FileEntry) || ((FileSystemTreeViewNode)e.Node.Parent).IsExcluded)
            {
              e.Node.IsExcluded = true;
              e.Node.ForeColor = SystemColors.GrayText;
              e.Node.Checked = true;
            }
            else
            {
              bool isMatch;
              System.Collections.Generic.IEnumerable<string> filters;
              bool isDir;

              isDir = e.FileEntry.IsDirectory;
              // Only the current filters for the entry's kind are tried, so folder patterns never
              // decide a file node.
              filters = isDir ? FileSystemFiltering.GetDirectoryFilters(this._currentFilters) : FileSystemFiltering.GetFileFilters(this._currentFilters);
              isMatch = this.IsMatch(filters, e.FileEntry.FullPath);

              e.Node.Checked = isMatch;
            }
          }
          finally
          {
            this._updating = false;
          }
        }
      }
    }

    private bool IsMatch(System.Collections.Generic.IEnumerable<string> patterns, string value)
    {
      bool result;

      result = false;

      // A trailing separator is appended to files and directories alike, so "C:\Data\Docs" is
      // tested as "C:\Data\Docs\"; the first matching pattern ends the search.
      if (!value.EndsWithAny(IO.Path.DirectorySeparators))
      {
        value = value + System.IO.Path.DirectorySeparatorChar;
      }

      foreach (string filter in patterns)
      {
        if (this._matcher.IsMatch(value, filter))
        {
          result = true;
          break;
        }
      }

      return result;
    }

    private bool IsMatch(FileEntryBase value)
    {
      bool isDirectory;
      System.Collections.Generic.IEnumerable<string> patterns;

      isDirectory = value.Attributes.HasFlag(System.IO.FileAttributes.Directory);
      patterns = isDirectory ? this._exclusionFilters : this._inclusionFilters;

      return this.IsMatch(patterns, value.FullPath);
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      // The sorted copy goes through the Filters setter, which also rebuilds the working copy from
      // it.
      var filters = new FilterCollection(this._currentFilters);

      filters.Sort();

      this.Filters = filters;

      this.DialogResult = DialogResult.OK;

      this.Close();
    }

    /// <summary>
    /// Designer layout: buttons are anchored bottom-right and closeButton is the CancelButton, so
    /// Escape also cancels.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.okButton = new Button();
      this.closeButton = new Button();
      this.fileSystemTreeView = new FileSystemTreeView();
      this._nodeImages = new ImageList(this.components);
      this.SuspendLayout();
      //
      // okButton
      //
      this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.okButton.Location = new Point(249, 331);
      this.okButton.Name = ResourceStrings.xh(17939);
      this.okButton.Size = new Size(75, 23);
      this.okButton.TabIndex = 1;
      this.okButton.Text = ResourceStrings.xh(18388);
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += this.OkButton_Click;
      //
      // closeButton
      //
      this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.closeButton.DialogResult = DialogResult.Cancel;
      this.closeButton.Location = new Point(330, 331);
      this.closeButton.Name = ResourceStrings.xh(18112);
      this.closeButton.Size = new Size(75, 23);
      this.closeButton.TabIndex = 2;
      this.closeButton.Text = ResourceStrings.xh(18105);
      this.closeButton.UseVisualStyleBackColor = true;
      this.closeButton.Click += this.CloseButton_Click;
      //
      // fileSystemTreeView
      //
      this.fileSystemTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.fileSystemTreeView.CheckBoxes = true;
      this.fileSystemTreeView.ItemHeight = 21;
      this.fileSystemTreeView.Location = new Point(12, 12);
      this.fileSystemTreeView.Name = ResourceStrings.xh(18329);
      this.fileSystemTreeView.OpenFolderImageKey = ResourceStrings.xh(18071);
      this.fileSystemTreeView.ShowNodeToolTips = true;
      this.fileSystemTreeView.Size = new Size(393, 313);
      this.fileSystemTreeView.TabIndex = 0;
      this.fileSystemTreeView.FolderExpanded += this.FileSystemTreeView_FolderExpanded;
      this.fileSystemTreeView.FolderExpanding += this.FileSystemTreeView_FolderExpanding;
      this.fileSystemTreeView.NodeAdded += this.FileSystemTreeView_NodeAdded;
      this.fileSystemTreeView.AfterCheck += this.FileSystemTreeView_AfterCheck;
      //
      // _nodeImages
      //
      this._nodeImages.ColorDepth = ColorDepth.Depth32Bit;
      this._nodeImages.ImageSize = new Size(16, 16);
      this._nodeImages.TransparentColor = Color.Transparent;
      //
      // ConfigureFiltersDialog
      //
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.closeButton;
      this.ClientSize = new Size(417, 366);
      this.Controls.Add(this.closeButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.fileSystemTreeView);
      this.FormBorderStyle = FormBorderStyle.Sizable;
      this.Name = ResourceStrings.xh(18154);
      this.SizeGripStyle = SizeGripStyle.Show;
      this.Text = ResourceStrings.xh(18348);
      this.ResumeLayout(false);
    }

    #endregion Methods
  }
}
