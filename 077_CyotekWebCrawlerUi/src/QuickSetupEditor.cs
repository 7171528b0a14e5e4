/*
 * Shows a crawler project's site map as a tree diagram and lets the user change the project's host
 * list and pattern rules from a right-click menu on a node. Setting Project hooks its
 * PropertyChanged event and builds a fresh diagram. Later project changes only repopulate the
 * existing diagram, while ShowPages and ShowResources rebuild it with new filter flags. A
 * right-click stores the clicked node in _selectedNode, which the menu's Opening and Click
 * handlers then read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Windows.Forms.TreeDiagram;
using LinkKey = Cyotek.Web.Crawler.Sid;

namespace Cyotek.Web.Crawler.Ui
{
  public partial class QuickSetupEditor : UserControl
  {
    #region Fields

    /// <summary>
    /// Each static object is used only by its identity, as the key for one event in the control's
    /// Events list.
    /// </summary>
    private static readonly object ProjectChangedEvent;

    private static readonly object ShowPagesChangedEvent;

    private static readonly object ShowResourcesChangedEvent;

    private TreeDiagram _diagram;

    private WebCrawlerProject _project;

    /// <summary>
    /// Set only by a right-click on a node; every menu handler reads it.
    /// </summary>
    private TreeDiagramNode _selectedNode;

    private bool _showPages;

    private bool _showResources;

    private System.ComponentModel.IContainer components;

    private TreeDiagramViewer diagramViewer;

    private ContextMenuStrip nodeContextMenuStrip;

    private ToolStripMenuItem toggleNodeHostToolStripMenuItem;

    private ToolStripSeparator toolStripSeparator;

    private ToolStripMenuItem viewDetailsToolStripMenuItem;

    #endregion

    #region Constructors

    static QuickSetupEditor()
    {
      ProjectChangedEvent = new object();
      ShowPagesChangedEvent = new object();
      ShowResourcesChangedEvent = new object();
    }

    public QuickSetupEditor()
    {
      this.InitializeComponent();
      // Both start true, which matches their DefaultValue(true) attributes.
      _showResources = _showPages = true;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler ProjectChanged
    {
      add
      {
        this.Events.AddHandler(QuickSetupEditor.ProjectChangedEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(QuickSetupEditor.ProjectChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler ShowPagesChanged
    {
      add
      {
        this.Events.AddHandler(QuickSetupEditor.ShowPagesChangedEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(QuickSetupEditor.ShowPagesChangedEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler ShowResourcesChanged
    {
      add
      {
        this.Events.AddHandler(QuickSetupEditor.ShowResourcesChangedEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(QuickSetupEditor.ShowResourcesChangedEvent, value);
      }
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TreeDiagram Diagram => _diagram;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerProject Project
    {
      get => _project;
      set
      {
        // The old project is unhooked while _project still refers to it; OnProjectChanged then
        // hooks the new one. Reversing these steps would leave the old handler attached.
        if (_project != value)
        {
          this.UnregisterProject();
          _project = value;
          this.OnProjectChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool ShowPages
    {
      get => _showPages;
      set
      {
        bool oldValue;

        oldValue = _showPages;

        if (oldValue != value)
        {
          _showPages = value;
          this.OnShowPagesChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool ShowResources
    {
      get => _showResources;
      set
      {
        bool oldValue;

        oldValue = _showResources;

        if (oldValue != value)
        {
          _showResources = value;
          this.OnShowResourcesChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Detaches from the project's PropertyChanged so the project no longer calls back into a
        // disposed control.
        this.UnregisterProject();
        components?.Dispose();
      }

      base.Dispose(disposing);
    }

    protected virtual void OnProjectChanged(EventArgs e)
    {
      // Hooks the project before building the diagram, then raises ProjectChanged after the
      // diagram is in place.
      this.RegisterProject();
      this.RefreshDiagram();

      ((EventHandler) this.Events[QuickSetupEditor.ProjectChangedEvent])?.Invoke(this, e);
    }

    protected virtual void OnShowPagesChanged(EventArgs e)
    {
      // A filter change rebuilds the whole diagram, not just its contents, because the flags are
      // only passed to CreateDiagram.
      this.RefreshDiagram();

      ((EventHandler) this.Events[QuickSetupEditor.ShowPagesChangedEvent])?.Invoke(this, e);
    }

    protected virtual void OnShowResourcesChanged(EventArgs e)
    {
      this.RefreshDiagram();

      ((EventHandler) this.Events[QuickSetupEditor.ShowResourcesChangedEvent])?.Invoke(this, e);
    }

    /// <summary>
    /// When invert is true, an Exclude rule is added for the node's URI pattern. Otherwise the
    /// first rule with an equal pattern is removed.
    /// </summary>
    private void AddOrRemovePatternRule(bool invert)
    {
      LinkInfo linkInfo;
      linkInfo = _project.LinkMap[(LinkKey)_selectedNode.Tag];

      string pattern;
      pattern = Rule.GetPatternFromUri(_project.Uri, linkInfo.Uri.OriginalString);

      if (invert)
      {
        _project.Rules.Add(pattern, RuleOption.Exclude);
      }
      else
      {
        foreach (Rule rule in _project.Rules)
        {
          // The break stops at the first match so the loop does not continue over a collection it
          // has just changed.
          if (rule.Pattern == pattern)
          {
            _ = _project.Rules.Remove(rule);
            break;
          }
        } // foreach
      }

      this.UpdateDiagram();
    }

    private void RegisterProject()
    {
      if (_project != null)
      {
        _project.PropertyChanged += this.Project_PropertyChanged;
      }
    }

    private void UnregisterProject()
    {
      if (_project != null)
      {
        _project.PropertyChanged -= this.Project_PropertyChanged;
      }
    }

    /// <summary>
    /// Passes a null diagram to the viewer when there is no project, so the view is cleared.
    /// </summary>
    private void RefreshDiagram()
    {
      if (_project == null)
      {
        _diagram = null;
      }
      else
      {
        _diagram = SiteMapBuilder.CreateDiagram(_project, this.GetShowFlags());
        this.UpdateDiagram();
      }

      diagramViewer.Diagram = _diagram;
    }

    /// <summary>
    /// Unlike RefreshDiagram, this only repopulates the current diagram and keeps its show flags.
    /// </summary>
    private void UpdateDiagram()
    {
      if (_project != null && _diagram != null)
      {
        SiteMapBuilder.PopulateDiagram(_project, _diagram);
      }
    }

    private bool IsExternalNode(TreeDiagramNode node)
    {
      Uri baseUri;

      baseUri = _project.GetBaseUri();

      // A node with no Tag is never external. Hosts are compared ignoring case, so "Example.com"
      // matches "example.com". A null base URI counts any node with a host as external.
      return node.Tag != null && !string.Equals(_project.LinkMap[(LinkKey)node.Tag].Uri.Host, baseUri?.Host, StringComparison.OrdinalIgnoreCase);
    }

    private void RegisterHosts(bool invert)
    {
      LinkInfo linkInfo;

      // The node's Tag holds the key into the project's LinkMap.
      linkInfo = _project.LinkMap[(LinkKey)_selectedNode.Tag];

      if (invert)
      {
        _project.AdditionalHosts.Add(linkInfo.Uri.Host);
      }
      else
      {
        _ = _project.AdditionalHosts.Remove(linkInfo.Uri.Host);
      }

      this.UpdateDiagram();
    }

    /// <summary>
    /// Both flags true gives Pages | Resources. Both false gives 0, which CreateDiagram receives
    /// unchanged.
    /// </summary>
    private Access GetShowFlags()
    {
      Access result;

      result = 0;

      if (_showPages)
      {
        result |= Access.Pages;
      }

      if (_showResources)
      {
        result |= Access.Resources;
      }

      return result;
    }

    /// <summary>
    /// The context menu is not attached to the viewer as its ContextMenuStrip;
    /// DiagramViewer_NodeMouseClick shows it, so it opens only over a node.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.diagramViewer = new TreeDiagramViewer();
      this.nodeContextMenuStrip = new ContextMenuStrip(this.components);
      this.toggleNodeHostToolStripMenuItem = new ToolStripMenuItem();
      this.toolStripSeparator = new ToolStripSeparator();
      this.viewDetailsToolStripMenuItem = new ToolStripMenuItem();
      this.nodeContextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // diagramViewer
      // 
      this.diagramViewer.Dock = DockStyle.Fill;
      this.diagramViewer.Location = new System.Drawing.Point(0, 0);
      this.diagramViewer.Name = "diagramViewer";
      this.diagramViewer.Size = new System.Drawing.Size(878, 464);
      this.diagramViewer.TabIndex = 2;
      this.diagramViewer.NodeMouseClick += this.DiagramViewer_NodeMouseClick;
      // 
      // nodeContextMenuStrip
      // 
      this.nodeContextMenuStrip.Items.AddRange(new ToolStripItem[] {
      this.toggleNodeHostToolStripMenuItem,
      this.toolStripSeparator,
      this.viewDetailsToolStripMenuItem});
      this.nodeContextMenuStrip.Name = "nodeContextMenuStrip";
      this.nodeContextMenuStrip.Size = new System.Drawing.Size(181, 76);
      this.nodeContextMenuStrip.Opening += this.NodeContextMenuStrip_Opening;
      // 
      // toggleNodeHostToolStripMenuItem
      // 
      this.toggleNodeHostToolStripMenuItem.Name = "toggleNodeHostToolStripMenuItem";
      this.toggleNodeHostToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.toggleNodeHostToolStripMenuItem.Text = Properties.Resources.QuickSetupEditor_ContextMenu_IncludeHostMenuItemText;
      this.toggleNodeHostToolStripMenuItem.Click += this.ToggleNodeHostToolStripMenuItem_Click;
      // 
      // toolStripSeparator
      // 
      this.toolStripSeparator.Name = "toolStripSeparator";
      this.toolStripSeparator.Size = new System.Drawing.Size(177, 6);
      // 
      // viewDetailsToolStripMenuItem
      // 
      this.viewDetailsToolStripMenuItem.Image = global::Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap24;
      this.viewDetailsToolStripMenuItem.Name = "viewDetailsToolStripMenuItem";
      this.viewDetailsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.viewDetailsToolStripMenuItem.Text = Properties.Resources.CommonMenu_ViewDetails_Text;
      this.viewDetailsToolStripMenuItem.Click += this.ViewDetailsToolStripMenuItem_Click;
      // 
      // QuickSetupEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.diagramViewer);
      this.Name = "QuickSetupEditor";
      this.Size = new System.Drawing.Size(878, 464);
      this.nodeContextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private void Project_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      this.UpdateDiagram();
    }

    private void DiagramViewer_NodeMouseClick(object sender, TreeDiagramNodeMouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        // The node is stored before Show, because Show raises Opening, which reads it.
        _selectedNode = e.Node;

        nodeContextMenuStrip.Show(diagramViewer, e.Location);
      }
    }

    private void NodeContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // A node without a Tag has no LinkMap entry, so both items are disabled.
      if (_selectedNode.Tag != null)
      {
        bool isRoot;

        isRoot = ReferenceEquals(_diagram.Root, _selectedNode);

        toggleNodeHostToolStripMenuItem.Enabled = !isRoot;
        // Checked is set only here and is not toggled by the click, so the Click handler sees
        // whether the node was external when the menu opened.
        toggleNodeHostToolStripMenuItem.Checked = !isRoot && this.IsExternalNode(_selectedNode);

        viewDetailsToolStripMenuItem.Enabled = true;
      }
      else
      {
        toggleNodeHostToolStripMenuItem.Enabled = false;
        viewDetailsToolStripMenuItem.Enabled = false;
      }
    }

    private void ToggleNodeHostToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // A direct child of the root changes the host list: an external host is added and any other
      // host is removed. A deeper node changes a pattern rule instead: a non-external node gains
      // an Exclude rule, and an external one loses its matching rule.
      if (_selectedNode.Parent == _diagram.Root)
      {
        this.RegisterHosts(toggleNodeHostToolStripMenuItem.Checked);
      }
      else
      {
        this.AddOrRemovePatternRule(!toggleNodeHostToolStripMenuItem.Checked);
      }
    }

    private void ViewDetailsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Reached only when Opening enabled the item, which requires a non-null Tag for the lookup.
      WebCrawlerUiHelpers.ShowLinkInfoProperties(_project.LinkMap[(LinkKey)_selectedNode.Tag]);
    }

    #endregion
  }
}
