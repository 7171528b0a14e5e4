/*
 * Shows a hierarchy of FTP connection folders, profiles and bookmarks in a Windows Forms tree,
 * loading folder contents only when needed. Setting Root clears the tree and rebuilds it from that
 * folder. A new folder node with children gets a Tag-less placeholder child so the expand glyph
 * appears; OnBeforeExpand or FindItemNode later swap it for the folder's sorted subfolders and
 * profiles. Profile nodes load their bookmarks as soon as they are created. Lookups search the
 * loaded nodes breadth-first, the Selected* properties map the selected node back to model
 * objects, and user selection raises one of three click events stored in the Events list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  [ToolboxItem(false)]
  [SuppressMessage("ReSharper", "LocalizableElement")]
  internal class FtpProfileTreeView : Cyotek.Windows.Forms.TreeView
  {
    #region Fields

    /// <summary>
    /// Each image key is used for both ImageKey and SelectedImageKey, so a node's icon stays the
    /// same when it is selected.
    /// </summary>
    private const string _bookmarkImageKey = "bookmark";

    private const string _folderImageKey = "folder";

    private const string _profileImageKey = "profile";

    /// <summary>
    /// These static objects are keys into the control's EventHandlerList, so the add/remove
    /// accessors and the On* raisers reach the same delegate chain.
    /// </summary>
    private static readonly object _eventBookmarkClick = new object();

    private static readonly object _eventFolderClick = new object();

    private static readonly object _eventProfileClick = new object();

    /// <summary>
    /// Written only through Root, so every change to it reloads the tree.
    /// </summary>
    private FtpConnectionFolder _root;

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler<EventArgs> BookmarkClick
    {
      add => this.Events.AddHandler(_eventBookmarkClick, value);
      remove => this.Events.RemoveHandler(_eventBookmarkClick, value);
    }

    [Category("Action")]
    public event EventHandler<FtpConnectionFolderEventArgs> FolderClick
    {
      add => this.Events.AddHandler(_eventFolderClick, value);
      remove => this.Events.RemoveHandler(_eventFolderClick, value);
    }

    [Category("Action")]
    public event EventHandler<FtpConnectionProfileEventArgs> ProfileClick
    {
      add => this.Events.AddHandler(_eventProfileClick, value);
      remove => this.Events.RemoveHandler(_eventProfileClick, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FtpConnectionFolder Root
    {
      get => _root;
      // Assigning even the same folder clears and rebuilds all nodes, which discards any expansion
      // state.
      set
      {
        _root = value;
        this.Load();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Bookmark SelectedBookmark => this.GetBookmark(this.SelectedNode);

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FtpConnectionFolder SelectedFolder => this.GetFolder(this.SelectedNode);

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FtpProfileItem SelectedItem => this.GetSelectedItem(this.SelectedNode);

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FtpConnectionProfile SelectedProfile => this.GetProfile(this.SelectedNode);

    #endregion

    #region Methods

    /// <summary>
    /// Searches only the direct children in nodes for a node whose Tag is this same instance and
    /// returns it, so repeated calls add no duplicates.
    /// </summary>
    public TreeNode AddBookmark(Bookmark bookmark, TreeNodeCollection nodes)
    {
      TreeNode result;

      result = null;

      for (int i = 0; i < nodes.Count; i++)
      {
        TreeNode node;

        node = nodes[i];

        if (node.Tag == bookmark)
        {
          result = node;
          break;
        }
      }

      if (result == null)
      {
        result = new TreeNode
        {
          Text = bookmark.Name,
          Tag = bookmark,
          ImageKey = _bookmarkImageKey,
          SelectedImageKey = _bookmarkImageKey
        };

        nodes.Add(result);
      }

      return result;
    }

    public TreeNode AddBookmark(Bookmark bookmark)
    {
      TreeNode node;

      // The profile's node must already exist somewhere in the loaded tree, because MatchTag does
      // not load placeholder folders.
      node = this.GetProfileNode(bookmark.Profile);

      return this.AddBookmark(bookmark, node.Nodes);
    }

    public TreeNode AddFolder(FtpConnectionFolder folder, TreeNodeCollection nodes)
    {
      TreeNode result;

      result = null;

      for (int i = 0; i < nodes.Count; i++)
      {
        TreeNode node;

        node = nodes[i];

        if (node.Tag == folder)
        {
          result = node;
          break;
        }
      }

      if (result == null)
      {
        result = new TreeNode
        {
          Text = folder.Name,
          Tag = folder,
          ImageKey = _folderImageKey,
          SelectedImageKey = _folderImageKey
        };

        // Profiles are not checked when only folders are loaded here; the node's real children are
        // added later by AddFolderContents.
        if (folder.Folders.Count != 0 || folder.Profiles.Count != 0)
        {
          // add an empty node to force the TreeView to show +
          // node will be automatically removed when expanding
          result.Nodes.Add(new TreeNode());
        }

        nodes.Add(result);
      }

      return result;
    }

    public TreeNode AddFolder(FtpConnectionFolder folder, FtpConnectionFolder parent)
    {
      TreeNode node;

      // If the parent still has its placeholder, the new node sits beside it. On expansion
      // AddFolderContents reuses this node through the Tag match instead of adding a second one.
      node = this.GetFolderNode(parent);

      return this.AddFolder(folder, node.Nodes);
    }

    public TreeNode AddProfile(FtpConnectionProfile profile, TreeNodeCollection nodes)
    {
      TreeNode result;

      result = null;

      for (int i = 0; i < nodes.Count; i++)
      {
        TreeNode node;

        node = nodes[i];

        if (node.Tag == profile)
        {
          result = node;
          break;
        }
      }

      if (result == null)
      {
        result = new TreeNode
        {
          Text = profile.Name,
          Tag = profile,
          ImageKey = _profileImageKey,
          SelectedImageKey = _profileImageKey
        };

        // Bookmarks are added right away, sorted by name, so a profile node never needs a
        // placeholder.
        this.AddBookmarks(profile.Bookmarks, result.Nodes);

        nodes.Add(result);
      }

      return result;
    }

    public TreeNode AddProfile(FtpConnectionProfile profile, FtpConnectionFolder parent)
    {
      TreeNode node;

      node = this.GetFolderNode(parent);

      return this.AddProfile(profile, node.Nodes);
    }

    public TreeNode FindItemNode(FtpProfileItem item)
    {
      return this.FindItemNode(item.Id);
    }

    /// <summary>
    /// Searches breadth-first and compares Id values rather than references. Unlike MatchTag, it
    /// loads every placeholder folder it passes, so items in collapsed branches can be found. For
    /// example, if the root still has its placeholder, the root is checked, filled, and then its
    /// real children are queued.
    /// </summary>
    public TreeNode FindItemNode(Guid id)
    {
      Queue<TreeNode> pending;
      TreeNode result;

      result = null;

      pending = new Queue<TreeNode>();

      this.QueueNodes(pending, this.Nodes);

      do
      {
        TreeNode node;

        node = pending.Dequeue();

        if (node != null)
        {
          FtpProfileItem item;

          item = node.Tag as FtpProfileItem;

          if (item != null && item.Id == id)
          {
            result = node;
          }
          else
          {
            // The folder must be filled before its children are queued; otherwise only the
            // placeholder would be queued and the folder's real contents would be skipped.
            if (this.NodeNeedsAutoExpanding(node))
            {
              // load any folders within this node
              this.AddFolderContents((FtpConnectionFolder) item, node.Nodes);
            }

            this.QueueNodes(pending, node.Nodes);
          }
        }
      }
      while (pending.Count != 0 && result == null);

      return result;
    }

    public Bookmark GetBookmark(TreeNode treeNode)
    {
      return treeNode?.Tag as Bookmark;
    }

    public TreeNode GetBookmarkNode(Bookmark bookmark)
    {
      return this.MatchTag(this.Nodes, bookmark);
    }

    /// <summary>
    /// Resolves a node to its containing folder: a bookmark gives its grandparent, a profile its
    /// parent, and a folder itself. This relies on the layout built here, with bookmarks directly
    /// under profiles and profiles directly under folders. A placeholder node gives null.
    /// </summary>
    public FtpConnectionFolder GetFolder(TreeNode treeNode)
    {
      FtpConnectionFolder result;

      if (treeNode != null)
      {
        if (treeNode.Tag is Bookmark)
        {
          // Node is a bookmark
          result = treeNode.Parent.Parent.Tag as FtpConnectionFolder;
        }
        else if (treeNode.Tag is FtpConnectionProfile)
        {
          // Node is a profile
          result = treeNode.Parent.Tag as FtpConnectionFolder;
        }
        else
        {
          // Node is a folder
          result = treeNode.Tag as FtpConnectionFolder;
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    public TreeNode GetFolderNode(FtpConnectionFolder folder)
    {
      return this.MatchTag(this.Nodes, folder);
    }

    /// <summary>
    /// A profile node returns its profile and a bookmark node returns its parent's profile; folder
    /// and placeholder nodes return null.
    /// </summary>
    public FtpConnectionProfile GetProfile(TreeNode treeNode)
    {
      FtpConnectionProfile result;

      if (treeNode != null)
      {
        result = treeNode.Tag as FtpConnectionProfile;

        if (result == null && treeNode.Tag is Bookmark)
        {
          result = treeNode.Parent.Tag as FtpConnectionProfile;
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    public TreeNode GetProfileNode(FtpConnectionProfile profile)
    {
      return this.MatchTag(this.Nodes, profile);
    }

    public FtpProfileItem GetSelectedItem(TreeNode treeNode)
    {
      return treeNode?.Tag as FtpProfileItem;
    }

    /// <summary>
    /// Bookmarks, folders and profiles are matched by reference among loaded nodes only, so
    /// removing an item inside a never-expanded folder does nothing. RemoveItem instead uses
    /// FindItemNode, which loads collapsed folders along the way.
    /// </summary>
    public void RemoveBookmark(Bookmark bookmark)
    {
      TreeNode node;

      node = this.GetBookmarkNode(bookmark);

      node?.Remove();
    }

    public void RemoveFolder(FtpConnectionFolder folder)
    {
      TreeNode node;

      node = this.GetFolderNode(folder);

      node?.Remove();
    }

    public void RemoveItem(Guid id)
    {
      TreeNode node;

      node = this.FindItemNode(id);

      node?.Remove();
    }

    public void RemoveProfile(FtpConnectionProfile profile)
    {
      TreeNode node;

      node = this.GetProfileNode(profile);

      node?.Remove();
    }

    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      base.OnAfterSelect(e);

      // Unknown means the selection was set in code, such as by Load, so click events fire only
      // for mouse or keyboard selection.
      if (e.Action != TreeViewAction.Unknown)
      {
        TreeNode node;

        node = e.Node;

        if (node != null)
        {
          FtpConnectionProfile profile;

          profile = node.Tag as FtpConnectionProfile;

          // The checks run in the order profile, folder, bookmark; a placeholder or other Tag
          // raises no event.
          if (profile != null)
          {
            this.OnProfileClick(new FtpConnectionProfileEventArgs(profile));
          }
          else
          {
            FtpConnectionFolder folder;

            folder = node.Tag as FtpConnectionFolder;

            if (folder != null)
            {
              this.OnFolderClick(new FtpConnectionFolderEventArgs(folder));
            }
            else
            {
              Bookmark bookmark;

              bookmark = node.Tag as Bookmark;

              if (bookmark != null)
              {
                this.OnBookmarkClick(new BookmarkEventArgs(bookmark));
              }
            }
          }
        }
      }
    }

    protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
    {
      TreeNode node;

      base.OnBeforeExpand(e);

      node = e.Node;

      // Only folders that still hold a placeholder are filled, so expanding a node again does not
      // rebuild it.
      if (node.Tag is FtpConnectionFolder folder
          && this.NodeNeedsAutoExpanding(node))
      {
        this.AddFolderContents(folder, node.Nodes);
      }
    }

    /// <summary>
    /// Handlers are typed on EventArgs, so they must cast to BookmarkEventArgs to reach the
    /// bookmark passed from OnAfterSelect.
    /// </summary>
    protected virtual void OnBookmarkClick(EventArgs e)
    {
      EventHandler<EventArgs> handler;

      // The indexer returns null when no handler was ever added, which the null-conditional Invoke
      // handles.
      handler = (EventHandler<EventArgs>) this.Events[_eventBookmarkClick];

      handler?.Invoke(this, e);
    }

    protected virtual void OnFolderClick(FtpConnectionFolderEventArgs e)
    {
      EventHandler<FtpConnectionFolderEventArgs> handler;

      handler = (EventHandler<FtpConnectionFolderEventArgs>) this.Events[_eventFolderClick];

      handler?.Invoke(this, e);
    }

    protected virtual void OnProfileClick(FtpConnectionProfileEventArgs e)
    {
      EventHandler<FtpConnectionProfileEventArgs> handler;

      handler = (EventHandler<FtpConnectionProfileEventArgs>) this.Events[_eventProfileClick];

      handler?.Invoke(this, e);
    }

    private void AddBookmarks(BookmarkCollection bookmarks, TreeNodeCollection nodes)
    {
      if (bookmarks != null && bookmarks.Count != 0)
      {
        IEnumerable<Bookmark> sorted;

        // New nodes are appended in name order; a bookmark already present keeps its current
        // position.
        sorted = bookmarks.OrderBy(child => child.Name);

        foreach (Bookmark bookmark in sorted)
        {
          this.AddBookmark(bookmark, nodes);
        }
      }
    }

    private void AddFolderContents(FtpConnectionFolder folder, TreeNodeCollection nodes)
    {
      // The placeholder is removed first so it does not remain beside the real children.
      this.RemoveAutoExpandNode(nodes);

      // Subfolders come before profiles, and each group is sorted by name. For example, subfolders
      // "b" and "a" plus profile "c" give the order a, b, c.
      foreach (FtpConnectionFolder child in folder.Folders.OrderBy(child => child.Name))
      {
        this.AddFolder(child, nodes);
      }

      foreach (FtpConnectionProfile child in folder.Profiles.OrderBy(child => child.Name))
      {
        this.AddProfile(child, nodes);
      }
    }

    private void Load()
    {
      // Repainting is suspended while the nodes are cleared and rebuilt.
      this.BeginUpdate();

      this.Nodes.Clear();

      if (_root != null)
      {
        TreeNode node;

        node = this.AddFolder(_root, this.Nodes);
        // Expanding triggers OnBeforeExpand, which swaps the root's placeholder for its first
        // level of contents.
        node.Expand();

        // Selection set in code arrives with action Unknown, so no click event fires here.
        this.SelectedNode = node;
      }

      this.EndUpdate();
    }

    /// <summary>
    /// Searches breadth-first through loaded nodes with reference equality and returns the first
    /// match. Placeholders are never filled, so items inside never-expanded folders are not found.
    /// </summary>
    private TreeNode MatchTag(TreeNodeCollection nodes, object tag)
    {
      Queue<TreeNode> pending;
      TreeNode result;

      result = null;
      pending = new Queue<TreeNode>();

      this.QueueNodes(pending, nodes);

      do
      {
        TreeNode node;

        node = pending.Dequeue();

        if (node != null)
        {
          if (tag == node.Tag)
          {
            result = node;
          }
          else
          {
            this.QueueNodes(pending, node.Nodes);
          }
        }
      }
      while (pending.Count != 0 && result == null);

      return result;
    }

    private bool NodeNeedsAutoExpanding(TreeNode node)
    {
      bool result;

      result = false;

      if (node != null)
      {
        TreeNodeCollection nodes;

        nodes = node.Nodes;

        for (int i = 0; i < nodes.Count; i++)
        {
          // Every real node gets a Tag when created, so a null-Tag child marks a folder whose
          // contents are not loaded yet.
          if (nodes[i].Tag == null)
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    private void QueueNodes(Queue<TreeNode> pending, TreeNodeCollection nodes)
    {
      for (int i = 0; i < nodes.Count; i++)
      {
        pending.Enqueue(nodes[i]);
      }
    }

    private void RemoveAutoExpandNode(TreeNodeCollection nodes)
    {
      // The loop runs backwards so RemoveAt does not shift the indexes still to be visited; it
      // removes every null-Tag child.
      for (int i = nodes.Count; i > 0; i--)
      {
        if (nodes[i - 1].Tag == null)
        {
          nodes.RemoveAt(i - 1);
        }
      }
    }

    #endregion
  }
}
