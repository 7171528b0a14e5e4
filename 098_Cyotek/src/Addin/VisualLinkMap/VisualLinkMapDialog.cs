/*
 * Shows a crawler project's links as a tree diagram and offers a context menu of actions on the
 * chosen node. The diagram is built in OnShown, and only when a project has been supplied. Each
 * menu handler reads the selected node's Value as a link string, then does one of four things:
 * opens it, passes it to the add-rule command, lists its occurrences, or shows its properties from
 * the project's link map.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui;
using Cyotek.Web.Crawler.Ui.Commands;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.TreeDiagram;
using Cyotek.Windows.Forms.TreeDiagram.Viewer;

#endregion

namespace Cyotek.Addin.VisualLinkMap
{
  public class VisualLinkMapDialog : TreeDiagramViewerDialog
  {
    #region Instance Fields

    private WebCrawlerProject _project;

    private IContainer components;

    private ContextMenuStrip contextMenuStrip;

    private ToolStripMenuItem propertiessToolStripMenuItem;

    private ToolStripMenuItem linkOccurrencesToolStripMenuItem;

    private ToolStripSeparator toolStripSeparator2;

    private ToolStripMenuItem openToolStripMenuItem;

    private ToolStripMenuItem addRuleToolStripMenuItem;

    private ToolStripSeparator toolStripSeparator1;

    #endregion

    #region Constructors

    public VisualLinkMapDialog()
    {
      this.InitializeComponent();
      // Single selection keeps the menu actions aimed at one node, since every handler reads
      // Viewer.SelectedNode.
      this.Viewer.SelectionMode = Cyotek.Windows.Forms.TreeDiagram.SelectionMode.Single;
    }

    public VisualLinkMapDialog(WebCrawlerProject settings)
      : this()
    {
      // The parameterless constructor leaves the project null, and in that case OnShown builds no
      // diagram.
      if (settings == null)
      {
        throw new ArgumentNullException(nameof(settings));
      }

      _project = settings;
    }

    #endregion

    #region Properties

    public WebCrawlerProject Settings
    {
      get { return _project; }
      set { _project = value; }
    }

    #endregion

    #region Methods

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      if (_project != null)
      {
        TreeDiagram diagram;

        diagram = new TreeDiagram();
        diagram.MaximumNodeSize = new Size(100, 0);
        diagram.AutoToolTipMode = AutoToolTipMode.Auto;
        // Attaching the menu to the diagram makes it appear when a node is right-clicked.
        diagram.ContextMenu = this.contextMenuStrip;

        diagram.Root = new LinkMapBuilder().BuildTree(_project);
        // The tree is arranged before it is handed to the viewer.
        diagram.Arrange();

        this.Diagram = diagram;
      }
    }

    private void AddRuleToolStripMenuItemClick(object sender, EventArgs e)
    {
      ServiceManager.Current.CommandManager[typeof(AddRuleCommand)].Execute(CommandSource.Menu, new object[] { UriHelpers.CreateUri(this.Viewer.SelectedNode.Value) });
    }

    private void LinkOccurrencesToolStripMenuItemClick(object sender, EventArgs e)
    {
      WebCrawlerProject project;

      project = _project;

      // The link map is indexed here by the node's raw string value, whereas the properties
      // handler converts that value to a Uri first.
      using (ViewLinkJoinsDialog dialog = new ViewLinkJoinsDialog(UriHelpers.CreateUri(project.Uri), project.LinkMap[this.Viewer.SelectedNode.Value]))
      {
        dialog.Run();
      }
    }

    private void OpenToolStripMenuItemClick(object sender, EventArgs e)
    {
      ProcessHelpers.StartProcess(this.Viewer.SelectedNode.Value);
    }

    private void PropertiessToolStripMenuItemClick(object sender, EventArgs e)
    {
      LinkInfo info;

      info = _project.LinkMap[UriHelpers.CreateUri(this.Viewer.SelectedNode.Value)];

      WebCrawlerUiHelpers.ShowLinkInfoProperties(info);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // The components container owns the context menu, so the menu is released together with the
      // form.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new Container();

      ComponentResourceManager resources;

      resources = new ComponentResourceManager(typeof(VisualLinkMapDialog));
      this.contextMenuStrip = new ContextMenuStrip(this.components);
      this.linkOccurrencesToolStripMenuItem = new ToolStripMenuItem();
      this.toolStripSeparator2 = new ToolStripSeparator();
      this.propertiessToolStripMenuItem = new ToolStripMenuItem();
      this.openToolStripMenuItem = new ToolStripMenuItem();
      this.addRuleToolStripMenuItem = new ToolStripMenuItem();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new ToolStripItem[] { this.openToolStripMenuItem, this.addRuleToolStripMenuItem, this.toolStripSeparator1, this.linkOccurrencesToolStripMenuItem, this.toolStripSeparator2, this.propertiessToolStripMenuItem });
      this.contextMenuStrip.Name = "ContextMenu";
      this.contextMenuStrip.Size = new Size(227, 126);
      // 
      // openToolStripMenuItem
      // 
      this.openToolStripMenuItem.Image = (Image)resources.GetObject("openToolStripMenuItem.Image");
      this.openToolStripMenuItem.Name = "openToolStripMenuItem";
      this.openToolStripMenuItem.Size = new Size(226, 22);
      this.openToolStripMenuItem.Text = "Open target";
      this.openToolStripMenuItem.Click += this.OpenToolStripMenuItemClick;
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new Size(223, 6);
      // 
      // linkOccurrencesToolStripMenuItem
      // 
      this.linkOccurrencesToolStripMenuItem.Image = (Image)resources.GetObject("linkOccurrencesToolStripMenuItem.Image");
      this.linkOccurrencesToolStripMenuItem.Name = "linkOccurrencesToolStripMenuItem";
      this.linkOccurrencesToolStripMenuItem.Size = new Size(226, 22);
      this.linkOccurrencesToolStripMenuItem.Text = "Link Permutations";
      this.linkOccurrencesToolStripMenuItem.Click += this.LinkOccurrencesToolStripMenuItemClick;
      // 
      // addRuleToolStripMenuItem
      // 
      this.addRuleToolStripMenuItem.Image = (Image)resources.GetObject("addRuleToolStripMenuItem.Image");
      this.addRuleToolStripMenuItem.Name = "addRuleToolStripMenuItem";
      this.addRuleToolStripMenuItem.Size = new Size(226, 22);
      this.addRuleToolStripMenuItem.Text = "Add &Rule...";
      this.addRuleToolStripMenuItem.Click += this.AddRuleToolStripMenuItemClick;
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new Size(223, 6);
      // 
      // propertiessToolStripMenuItem
      // 
      this.propertiessToolStripMenuItem.Image = (Image)resources.GetObject("propertiessToolStripMenuItem.Image");
      this.propertiessToolStripMenuItem.Name = "propertiessToolStripMenuItem";
      this.propertiessToolStripMenuItem.Size = new Size(226, 22);
      this.propertiessToolStripMenuItem.Text = "Properties";
      this.propertiessToolStripMenuItem.Click += this.PropertiessToolStripMenuItemClick;
      // 
      // VisualLinkMapDialog
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(784, 502);
      this.Name = "VisualLinkMapDialog";
      this.Text = "Visual Link Map";
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
