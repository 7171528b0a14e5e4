/*
 * Shows a crawler project's link map as a lazily loaded tree of folders and pages, and draws each
 * label in two parts: the main text, then an optional relative URI in grey. Populate() builds a
 * walker over the link map and the root node. Populate(node) then fills one level at a time: it
 * adds a placeholder child for items with children and replaces it when OnBeforeExpand finds that
 * placeholder. Node text, icon and colour come from TextParts, UseShellIcons and the crawl state
 * of each link, and CanWalk filters what the walker yields. The control unsubscribes from a
 * project's PropertyChanged when the project is swapped or the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Web.Crawler;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Design;

namespace Cyotek.Web.Crawler.Ui
{
  public class SiteBrowserTreeView : Cyotek.Windows.Forms.TreeView, IActionProcessor, IViewerInterface
  {
    #region Public Events
    /// <summary>
    /// Raised after Populate(node) has filled a node's children, still inside the same call as
    /// LoadingSubTree.
    /// </summary>
    [Category("Action")]
    public event EventHandler<CrawlerTreeNodeEventArgs> LoadedSubTree
    {
      add { this.Events.AddHandler(LoadedSubTreeEvent, value); }
      remove { this.Events.RemoveHandler(LoadedSubTreeEvent, value); }
    }
    /// <summary>
    /// Raised before a node's children are cleared and rebuilt, so handlers see the old child list.
    /// </summary>
    [Category("Action")]
    public event EventHandler<CrawlerTreeNodeEventArgs> LoadingSubTree
    {
      add { this.Events.AddHandler(LoadingSubTreeEvent, value); }
      remove { this.Events.RemoveHandler(LoadingSubTreeEvent, value); }
    }
    [Category("Property Changed")]
    public event EventHandler MissingItemColorChanged
    {
      add { this.Events.AddHandler(MissingItemColorChangedEvent, value); }
      remove { this.Events.RemoveHandler(MissingItemColorChangedEvent, value); }
    }
    [Category("Property Changed")]
    public event EventHandler NewItemColorChanged
    {
      add { this.Events.AddHandler(NewItemColorChangedEvent, value); }
      remove { this.Events.RemoveHandler(NewItemColorChangedEvent, value); }
    }
    #endregion
    #region Private Constants
    private const string _autoLoadTag = "##autoload##";
    #endregion
    #region Private Static Fields
    /// <summary>
    /// Keys into the control's Events list, so handlers cost storage only when something
    /// subscribes.
    /// </summary>
    private static readonly object LoadedSubTreeEvent = new object();
    private static readonly object MissingItemColorChangedEvent = new object();
    private static readonly object NewItemColorChangedEvent = new object();
    private static readonly object LoadingSubTreeEvent = new object();
    #endregion
    #region Private Fields
    /// <summary>
    /// Shared buffer for GetPageTitle, cleared at the start of each call; the returned string is a
    /// copy, so callers never see later reuse.
    /// </summary>
    private readonly StringBuilder _stringBuilder;
    private int _maximumChildren;
    private Color _missingItemColor;
    private Color _newItemColor;
    private WebCrawlerProject _project;
    private SiteBrowserTextParts _textParts;
    private bool _useShellIcons;
    private LinkInfoWalker _walker;
    /// <summary>
    /// Set by IViewerInterface.Initialize; it stays null until then, and IsActive reports false
    /// while it is null.
    /// </summary>
    private IViewer _view;
    #endregion
    #region Public Constructors
    public SiteBrowserTreeView()
    {
      _stringBuilder = new StringBuilder(256);
      _textParts = SiteBrowserTextParts.Uri | SiteBrowserTextParts.Name;
      _useShellIcons = true;
      _maximumChildren = 100;
      _missingItemColor = Color.Maroon;
      // OnDrawNode only paints the label itself when the mode is OwnerDrawText; the tree still
      // draws lines, icons and expanders.
      this.DrawMode = TreeViewDrawMode.OwnerDrawText;
      this.LabelEdit = false;
      this.HideSelection = false;
      this.EnableNodeActivation = true;
      _newItemColor = Color.SeaGreen;
      // Runs last so the height reflects the shell icon setting chosen above.
      this.UpdateItemHeight();
    }
    #endregion
    #region Public Properties

    /// <summary>
    /// Hidden from the designer and property grid so the owner-draw mode the labels rely on isn't
    /// switched off by accident.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new TreeViewDrawMode DrawMode
    {
      get { return base.DrawMode; }
      set { base.DrawMode = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool EnableNodeActivation
    {
      get { return base.EnableNodeActivation; }
      set { base.EnableNodeActivation = value; }
    }

    [DefaultValue(false)]
    public new bool HideSelection
    {
      get { return base.HideSelection; }
      set { base.HideSelection = value; }
    }

    [DefaultValue(false)]
    public new bool LabelEdit
    {
      get { return base.LabelEdit; }
      set { base.LabelEdit = value; }
    }

    /// <summary>
    /// Caps how many children Populate(node) adds per level. Only count == _maximumChildren stops
    /// the loop and count is 1 or more when checked, so 0 or a negative value gives no cap.
    /// </summary>
    [DefaultValue(100)]
    public int MaximumChildren
    {
      get { return _maximumChildren; }
      set { _maximumChildren = value; }
    }
    [Category("Appearance")]
    [DefaultValue(typeof(System.Drawing.Color), "Maroon")]
    public Color MissingItemColor
    {
      get { return _missingItemColor; }
      set
      {
        // The change event fires only on a real change. Nodes already built keep their old
        // ForeColor until they are rebuilt.
        if (_missingItemColor != value)
        {
          _missingItemColor = value;
          OnMissingItemColorChanged(EventArgs.Empty);
        }
      }
    }
    [Category("Appearance")]
    [DefaultValue(typeof(System.Drawing.Color), "SeaGreen")]
    public Color NewItemColor
    {
      get { return _newItemColor; }
      set
      {
        if (_newItemColor != value)
        {
          _newItemColor = value;
          OnNewItemColorChanged(EventArgs.Empty);
        }
      }
    }
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerProject Project
    {
      get { return _project; }
      set
      {
        // DisconnectProject runs while _project still holds the old project, so the handler is
        // removed from the right object before the field is replaced.
        if (_project != value)
        {
          DisconnectProject();
          _project = value;

          if (value != null)
          {
            _project.PropertyChanged += this.ProjectPropertyChanged;
          }
        }
      }
    }
    [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
    [DefaultValue(SiteBrowserTextParts.Uri | SiteBrowserTextParts.Name)]
    public SiteBrowserTextParts TextParts
    {
      // No refresh happens here; new text parts affect only nodes built by a later Populate call.
      get { return _textParts; }
      set { _textParts = value; }
    }

    [DefaultValue(true)]
    public bool UseShellIcons
    {
      get { return _useShellIcons; }
      set
      {
        // Changes the row height at once, but icons on nodes that already exist are left as they
        // are.
        _useShellIcons = value;
        UpdateItemHeight();
      }
    }
    #endregion
    #region Public Methods
    public void Populate()
    {
      Uri uri;
      CrawlerTreeNode rootNode;

      // The tree stays empty, because Nodes is cleared first, when there is no project, no base
      // URI or an empty link map.
      uri = _project != null ? _project.GetBaseUri() : null;

      this.Nodes.Clear();

      if (uri != null && _project.LinkMap.Count != 0)
      {
        if (_project.CrawlAboveRoot)
        {
          UriBuilder builder;

          builder = new UriBuilder(uri);
          builder.Query = string.Empty;
          builder.Fragment = string.Empty;
          builder.Path = string.Empty;
          uri = builder.Uri;
        }

        // A fresh walker per Populate; Populate(node) and later expansions read _walker, so this
        // must be set before any node is filled.
        _walker = new LinkInfoWalker(_project.LinkMap);

        // The root is filled directly rather than given a placeholder, and it is added to Nodes
        // only after it is filled and expanded.
        rootNode = this.CreateNode(new LinkInfoWalkerItem { Uri = uri.OriginalString, HasChildren = true });

        this.Populate(rootNode);
        rootNode.Expand();
        this.Nodes.Add(rootNode);

        this.SelectedNode = rootNode;
      }
    }
    #endregion

    #region IActionProcessor Interface
    bool IActionProcessor.Execute(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        case ApplicationAction.Copy:
          if (this.SelectedNode != null)
          {
            // Every node this control builds is a CrawlerTreeNode; the raw string form of its Uri
            // is what goes to the clipboard.
            Cyotek.Windows.Forms.ClipboardHelpers.CopyText(((CrawlerTreeNode)this.SelectedNode).Uri.ToRawString());
          }
          // Copy counts as handled even with nothing selected. Any other action returns false so
          // the host can route it elsewhere.
          result = true;
          break;
        default:
          result = false;
          break;
      }

      return result;
    }
    #endregion

    #region IViewerInterface

    // As the sitemap view, the tree shows the project the host opens or creates; the host fills it again after a crawl.

    bool IViewerInterface.IsActive => _view != null && ServiceManager.Current.Application.IsViewActive(_view);

    IViewer IViewerInterface.View => _view;

    void IViewerInterface.Activated()
    { }

    void IViewerInterface.FileCreated()
    {
      ((IViewerInterface)this).FileOpened();
    }

    /// <summary>
    /// Setting Project swaps the PropertyChanged subscription before the tree is rebuilt from the
    /// project the service manager holds.
    /// </summary>
    void IViewerInterface.FileOpened()
    {
      this.Project = ServiceManager.Current.GetService<WebCrawlerProject>();
      this.Populate();
    }

    void IViewerInterface.Initialize(IViewer view)
    {
      _view = view;
    }

    void IViewerInterface.OnStartupComplete()
    { }

    void IViewerInterface.RequestRefresh()
    {
      this.Populate();
    }

    void IViewerInterface.SettingsChanged()
    { }

    #endregion
    #region Protected Methods
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Removes the project's reference to this control's handler, so the project does not keep
        // calling into a disposed control.
        this.DisconnectProject();
      }
      base.Dispose(disposing);
    }
    protected virtual string GetFolderName(LinkInfoWalkerItem folder)
    {
      return this.GetFolderName(folder.Uri, _textParts);
    }
    protected virtual string GetPageTitle(LinkInfoWalkerItem page)
    {
      return this.GetPageTitle(page, _textParts);
    }
    /// <summary>
    /// Lazy loading: a node whose only child is the placeholder is filled before the base event
    /// runs, so handlers see real children.
    /// </summary>
    protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
    {
      CrawlerTreeNode node;

      node = e.Node as CrawlerTreeNode;

      if (this.HasPlaceholder(node))
      {
        this.Populate(node);
      }

      base.OnBeforeExpand(e);
    }
    protected override void OnDrawNode(DrawTreeNodeEventArgs e)
    {
      CrawlerTreeNode crawlerNode;
      string primaryText;
      string secondaryText;

      // The base call is made first; everything below paints over e.Bounds itself.
      base.OnDrawNode(e);

      crawlerNode = e.Node as CrawlerTreeNode;

      if (crawlerNode == null)
      {
        primaryText = e.Node.Text;
        secondaryText = string.Empty;
      }
      else
      {
        primaryText = crawlerNode.Text;
        secondaryText = crawlerNode.DisplayUri;
      }
      if (!string.IsNullOrEmpty(primaryText) || !string.IsNullOrEmpty(secondaryText))
      {
        Font labelFont;
        SizeF labelSize;
        Rectangle primaryBounds;
        TextFormatFlags flags;

        labelFont = e.Node.NodeFont;

        if (labelFont == null)
        {
          labelFont = this.Font;
        }

        flags = TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;

        labelSize = TextRenderer.MeasureText(primaryText, labelFont, e.Bounds.Size, flags);

        // An empty measure, such as for empty primary text, still gets 6 pixels of width so the
        // secondary text has a fixed start.
        if (labelSize.IsEmpty)
        {
          labelSize = new SizeF(6, e.Bounds.Height);
        }

        primaryBounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, (int)labelSize.Width, e.Bounds.Height);

        if (!string.IsNullOrEmpty(primaryText))
        {
          Brush backBrush;
          Color foreColor;
          bool focused;

          if (e.Node.BackColor.IsEmpty)
          {
            backBrush = new SolidBrush(this.BackColor);
          }
          else
          {
            backBrush = new SolidBrush(e.Node.BackColor);
          }

          try
          {
            // The whole row is painted with the background first. The highlight that follows
            // covers only the primary text, so the grey URI is never highlighted.
            e.Graphics.FillRectangle(backBrush, e.Bounds);
          }
          finally
          {
            if (backBrush != null)
            {
              backBrush.Dispose();
            }
          }

          focused = (e.State & TreeNodeStates.Focused) != 0;

          if (focused)
          {
            foreColor = SystemColors.HighlightText;
            e.Graphics.FillRectangle(SystemBrushes.Highlight, primaryBounds);
          }
          else
          {
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
              // A selected node in an unfocused tree keeps a Control-coloured band unless
              // HideSelection is on. HideSelection defaults to false here, so the selection stays
              // visible.
              if (!this.Focused)
              {
                if (!HideSelection)
                {
                  e.Graphics.FillRectangle(SystemBrushes.Control, primaryBounds);
                }
              }
            }

            // An empty node colour, as GetNodeColor returns for ordinary links, falls back to the
            // control's ForeColor.
            if (e.Node.ForeColor.IsEmpty)
            {
              foreColor = this.ForeColor;
            }
            else
            {
              foreColor = e.Node.ForeColor;
            }
          }

          TextRenderer.DrawText(e.Graphics, primaryText, labelFont, primaryBounds, foreColor, flags);

          if (focused)
          {
            ControlPaint.DrawFocusRectangle(e.Graphics, primaryBounds);
          }
        }

        if (!string.IsNullOrEmpty(secondaryText))
        {
          const TextFormatFlags secondaryFlags = TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;

          SizeF smallSize;
          Rectangle secondaryBounds;

          // The secondary text may use whatever client width lies right of the primary text; with
          // EndEllipsis it is cut with "..." when too long.
          smallSize = TextRenderer.MeasureText(secondaryText, labelFont, new Size(this.ClientSize.Width - primaryBounds.Right, e.Bounds.Height), flags);
          secondaryBounds = new Rectangle(primaryBounds.Right, e.Bounds.Top, (int)smallSize.Width, e.Bounds.Height);

          TextRenderer.DrawText(e.Graphics, secondaryText, labelFont, secondaryBounds, SystemColors.GrayText, secondaryFlags);
        }
      }
    }
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.UpdateItemHeight();
    }
    protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
    {
      // Right-clicking selects the node, so a context menu and the Copy action act on the clicked
      // node rather than the old selection.
      if (e.Button == MouseButtons.Right)
      {
        if (e.Node != null)
        {
          this.SelectedNode = e.Node;
        }
      }

      base.OnNodeMouseClick(e);
    }
    protected virtual void OnLoadedSubTree(CrawlerTreeNodeEventArgs e)
    {
      EventHandler<CrawlerTreeNodeEventArgs> handler;

      handler = (EventHandler<CrawlerTreeNodeEventArgs>)this.Events[LoadedSubTreeEvent];

      if (handler != null)
      {
        handler(this, e);
      }
    }
    protected virtual void OnLoadingSubTree(CrawlerTreeNodeEventArgs e)
    {
      EventHandler<CrawlerTreeNodeEventArgs> handler;

      handler = (EventHandler<CrawlerTreeNodeEventArgs>)this.Events[LoadingSubTreeEvent];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnMissingItemColorChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[MissingItemColorChangedEvent];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnNewItemColorChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[NewItemColorChangedEvent];

      if (handler != null)
      {
        handler(this, e);
      }
    }


    /// <summary>
    /// Rebuilds one level of children from _walker, so Populate() must have run first. The loading
    /// and loaded events bracket a BeginUpdate/EndUpdate pair. A node with no Uri simply loses its
    /// children, and no events are raised.
    /// </summary>
    protected virtual void Populate(CrawlerTreeNode node)
    {
      int count = default(int);

      Uri uri;

      uri = node.Uri;

      if (uri != null)
      {
        CrawlerTreeNode childNode;

        this.OnLoadingSubTree(new CrawlerTreeNodeEventArgs(node));
        this.BeginUpdate();
        node.Nodes.Clear();
        count = 0;

        // CanWalk filters the links; FirstLevelOnly keeps this to direct children, with deeper
        // levels loaded on expansion.
        foreach (LinkInfoWalkerItem child in _walker.WalkChildren(uri, LinkInfoWalkerOption.FirstLevelOnly, this.CanWalk))
        {
          // Items that carry crawled link data become page nodes; items without one are folders
          // built from the path alone.
          childNode = child.Link != null ? CreateLinkNode(child) : CreateNode(child);

          if (child.HasChildren)
          {
            // Placeholder child whose Name is the looked-up key and whose Text is empty;
            // HasPlaceholder matches on that Name.
            childNode.Nodes.Add(EmbeddedStringTable.LookupString(3467), string.Empty);
          }

          node.Nodes.Add(childNode);
          count++;

          // For example, with the default 100 and 250 walkable children, only the first 100 in
          // walk order are added.
          if (count == _maximumChildren)
          {
            break;
          }
        }

        this.EndUpdate();
        this.OnLoadedSubTree(new CrawlerTreeNodeEventArgs(node));
      }
      else
      {
        node.Nodes.Clear();
      }
    }
    #endregion
    #region Private Methods
    private CrawlerTreeNode CreateNode(LinkInfoWalkerItem item)
    {
      CrawlerTreeNode node;
      string key;
      Color color;

      // Folder nodes share one image key, so the shell folder icon is fetched once and cached in
      // the ImageList.
      key = this.EnsureIcon();
      color = this.GetNodeColor(item.Link);
      node = new CrawlerTreeNode
      {
        Name = item.Uri,
        Uri = new Uri(item.Uri),
        Text = this.GetFolderName(item),
        ImageKey = key,
        SelectedImageKey = key,
        Tag = item,
        ForeColor = color
      };

      return node;
    }
    private CrawlerTreeNode CreateLinkNode(LinkInfoWalkerItem item)
    {
      CrawlerTreeNode node;
      string key;
      Color color;
      LinkInfo link;

      link = item.Link;

      // The image key comes from the link's content type, using shell icons if enabled and falling
      // back to a looked-up default key.
      key = WebCrawlerUiHelpers.GetImageKey(link?.ContentType, _useShellIcons, this.ImageList, EmbeddedStringTable.LookupString(3202));
      color = this.GetNodeColor(link);

      node = new CrawlerTreeNode
      {
        Name = item.Uri,
        Uri = new Uri(item.Uri),
        Text = this.GetPageTitle(item),
        Tag = item,
        ImageKey = key,
        SelectedImageKey = key,
        ToolTipText = link?.Description,
        ForeColor = color,
        DisplayUri = _textParts != SiteBrowserTextParts.Uri ? _project.GetRelativeUri(item.Uri) : string.Empty
      };

      return node;
    }
    private void DisconnectProject()
    {
      if (_project != null)
      {
        _project.PropertyChanged -= this.ProjectPropertyChanged;
      }
    }
    private string EnsureIcon()
    {
      string imageKey;

      if (_useShellIcons)
      {
        // With shell icons, the folder icon is added to the ImageList only the first time. If the
        // shell gives no icon, the fallback key is used instead. With no ImageList, the key is
        // returned without adding anything.
        imageKey = EmbeddedStringTable.LookupString(3233);

        if (this.ImageList != null && this.ImageList.Images.ContainsKey(imageKey) == false)
        {
          Icon icon;

          icon = ShellIcon.GetFolderIcon(ShellIconSize.Small, ShellIconFolderState.Open);

          if (icon != null)
          {
            this.ImageList.Images.Add(imageKey, icon);
          }
          else
          {
            imageKey = EmbeddedStringTable.LookupString(3253);
          }
        }
      }
      else
      {
        imageKey = EmbeddedStringTable.LookupString(3253);
      }

      return imageKey;
    }
    private string GetFolderName(string uri, SiteBrowserTextParts textParts)
    {
      int index;
      string text;

      index = uri.LastIndexOf('/');

      if ((textParts & SiteBrowserTextParts.PathName) != 0 || uri.Contains(EmbeddedStringTable.LookupString(3267)) == false || index == uri.Length - 1)
      {
        text = uri;
      }
      else
      {
        text = uri.Substring(index + 1);
      }

      return text;
    }
    private Color GetNodeColor(LinkInfo link)
    {
      Color result;

      // The order sets priority: an excluded link is grey even if it is also missing or new, and
      // missing wins over new or updated.
      if (link != null)
      {
        if (link.Excluded)
        {
          result = Color.Gray;
        }
        else if (link.IsMissing)
        {
          result = _missingItemColor;
        }
        else if (link.IsNewOrUpdated)
        {
          result = _newItemColor;
        }
        else
        {
          // Color.Empty leaves the choice to OnDrawNode, which then uses the control's ForeColor.
          result = Color.Empty;
        }
      }
      else
      {
        result = Color.Empty;
      }

      return result;
    }

    private string GetPageTitle(LinkInfoWalkerItem page, SiteBrowserTextParts textParts)
    {
      LinkInfo link;

      link = page.Link;

      _stringBuilder.Clear();

      // Exactly Uri, with no other flag, shows only the URI relative to the project. Any other
      // combination builds the text from its parts instead.
      if (textParts == SiteBrowserTextParts.Uri)
      {
        _stringBuilder.AppendWithSeparator(_project.GetRelativeUri(page.Uri));
      }
      else
      {
        if ((textParts & SiteBrowserTextParts.Name) != 0)
        {
          // A page without a name gets a looked-up fallback label, so the name part is never
          // blank.
          _stringBuilder.AppendWithSeparator(string.IsNullOrEmpty(page.Name) ? EmbeddedStringTable.LookupString(3326) : page.Name);
        }

        if (link != null)
        {
          if ((textParts & SiteBrowserTextParts.Title) != 0)
          {
            _stringBuilder.AppendWithSeparator(link.DocumentTitle, EmbeddedStringTable.LookupString(3087));
          }

          // Both FileName and PathName give the full local path; PathName alone gives its
          // directory and FileName alone its file name.
          if ((textParts & SiteBrowserTextParts.FileName) != 0 && (textParts & SiteBrowserTextParts.PathName) != 0)
          {
            _stringBuilder.AppendWithSeparator(link.LocalFileName, EmbeddedStringTable.LookupString(3087));
          }
          else if ((textParts & SiteBrowserTextParts.PathName) != 0)
          {
            _stringBuilder.AppendWithSeparator(Path.GetDirectoryName(link.LocalFileName), EmbeddedStringTable.LookupString(3087));
          }
          else if ((textParts & SiteBrowserTextParts.FileName) != 0)
          {
            _stringBuilder.AppendWithSeparator(Path.GetFileName(link.LocalFileName), EmbeddedStringTable.LookupString(3087));
          }
        }
      }

      // Strips trailing line breaks, so a value that ends in one doesn't leave a line break at the
      // end of the label.
      _stringBuilder.RemoveTrailingLinebreaks();

      return _stringBuilder.ToString();
    }
    private bool HasPlaceholder(TreeNode node)
    {
      // A node counts as unloaded only if it has exactly one child with the placeholder name; a
      // single real child doesn't match.
      return node.Nodes.Count == 1 && node.Nodes[0].Name == EmbeddedStringTable.LookupString(3467);
    }
    private void ProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Compared without regard to case; on a match the tree is emptied and stays empty until the
      // next Populate.
      if (string.Equals(e.PropertyName, EmbeddedStringTable.LookupString(3500), StringComparison.OrdinalIgnoreCase))
      {
        this.Nodes.Clear();
      }
    }
    private void UpdateItemHeight()
    {
      if (!this.IsDesignTime())
      {
        // Rows with shell icons need more room. For example, with a FontHeight of 13 the row is
        // max(19, 21) = 21 with icons and max(14, 16) = 16 without.
        this.ItemHeight = _useShellIcons ? Math.Max(this.FontHeight + 6, 21) : Math.Max(this.FontHeight + 1, 16);
      }
    }
    /// <summary>
    /// Walker filter. With ShowExcludedItems every link passes. Otherwise a link must be neither
    /// excluded nor a redirect, must not be matched by the project rules, must not have an excluded
    /// content type, and must have no canonical URI whenever HonorCanonicalUris is set.
    /// </summary>
    private bool CanWalk(LinkInfo link)
    {
      bool result;

      if (_project.ShowExcludedItems)
      {
        result = true;
      }
      else
      {
        if (link.Excluded == false && link.IsRedirect == false && _project.Rules.IsMatchFor(link.Uri, RuleOption.AssumeResponseTypeMatchesRequest) == false)
        {
          if (_project.IsContentTypeExcluded(link.Uri, link.ContentType) == false &&
              (_project.HonorCanonicalUris == false || link.Canonical == null))
          {
            result = true;
          }
          else
          {
            result = false;
          }
        }
        else
        {
          result = false;
        }
      }

      return result;
    }
    #endregion
  }
}
