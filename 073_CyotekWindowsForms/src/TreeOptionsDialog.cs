namespace Cyotek.Windows.Forms;

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

/// <summary>
/// Represents an options dialog with a tree view.
/// </summary>
public class TreeOptionsDialog : OptionsDialog
{
  #region Fields

  private TreeView _treeView;

  private TextBox _txbSearch;

  private System.Windows.Forms.Panel _pageHost;

  private System.Windows.Forms.Timer _selectionDelayTimer;

  private IContainer components;

  private SplitContainer splitContainer1;

  #endregion

  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="TreeOptionsDialog"/> class.
  /// </summary>
  public TreeOptionsDialog()
    : this(null)
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="TreeOptionsDialog"/> class.
  /// </summary>
  /// <param name="container">The container.</param>
  public TreeOptionsDialog(ServiceContainer container)
    : base(container)
  {
    this.InitializeComponent();
  }

  #endregion

  #region Methods

  /// <summary>
  /// Activates the dialog's search mode.
  /// </summary>
  protected override void ActivateSearch()
  {
    base.ActivateSearch();

    if (_txbSearch.CanFocus)
    {
      _txbSearch.Focus();
    }
  }

  /// <summary>
  /// Adds the UI element for the specified page.
  /// </summary>
  /// <param name="page">The page.</param>
  protected override void AddPageUiElement(OptionPage page)
  {
    TreeNode node;

    // A page whose name is already in the tree is skipped, so a name is added only once.
    node = _treeView.FindNode(page.Name);

    if (node == null)
    {
      TreeNode elem = new()
      {
        Name = page.Name,
        Text = page.Name
      };

      if (page.Parent == null)
      {
        _treeView.Nodes.Add(elem);
      }
      else
      {
        // The parent page must already be in the tree; otherwise Find returns an empty array and
        // indexing it throws.
        _treeView.Nodes.Find(page.Parent.Name, true)[0].Nodes.Add(elem);
      }

      // The default page match ignores case.
      if (page.Name.Equals(this.DefaultPage, StringComparison.OrdinalIgnoreCase))
      {
        _treeView.SelectedNode = elem;
      }
    }
  }

  /// <summary>
  /// Initialises the UI prior to loading from the registered option classes.
  /// </summary>
  protected override void BeginLoadPages()
  {
    base.BeginLoadPages();

    // BeginUpdate is paired with EndUpdate in EndLoadPages, so the tree does not redraw while
    // nodes are added.
    _treeView.BeginUpdate();
    _treeView.Nodes.Clear();
  }

  /// <summary>
  /// Completes the loading process.
  /// </summary>
  protected override void EndLoadPages()
  {
    // Updating is resumed before the selection is read and revealed, so EnsureVisible and Expand
    // act on a redrawing tree.
    _treeView.EndUpdate();

    TreeNode selectedNode;

    // try to honour any changes made programatically by using the current selected node
    selectedNode = _treeView.SelectedNode;

    // if no node selected, such as if DefaultPage wasn't set, then
    // just use the first node
    if (selectedNode == null && _treeView.Nodes.Count != 0)
    {
      selectedNode = _treeView.Nodes[0];
    }

    if (selectedNode != null)
    {
      selectedNode.EnsureVisible();

      // if the page has children, EnsureVisible wont expand the node,
      // which is annoying since that means we just showed the page and
      // the user cant see any of its children
      if (selectedNode.Nodes.Count != 0)
      {
        selectedNode.Expand();
      }
    }

    // The base call comes last, after the tree selection has been settled.
    base.EndLoadPages();
  }

  /// <summary>
  /// Gets the host control that represents the page area of the dialog.
  /// </summary>
  /// <param name="page">The page.</param>
  /// <returns>A <see cref="System.Windows.Forms.Panel" />.</returns>
  protected override System.Windows.Forms.Control GetPageHost(OptionPage page)
  {
    return _pageHost;
  }

  /// <summary>
  /// Raises the <see cref="OptionsDialog.ActivePageChanged" /> event.
  /// </summary>
  /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
  protected override void OnActivePageChanged(EventArgs e)
  {
    base.OnActivePageChanged(e);

    OptionPage page;
    TreeNode node;

    page = this.ActivePage;

    if (page != null)
    {
      node = _treeView.FindNode(page.Name);

      if (node != null)
      {
        node.EnsureVisible();

        // Selecting the node raises AfterSelect, which restarts the delay timer; its tick then
        // selects the page by the same name.
        _treeView.SelectedNode = node;
      }
    }
  }

  /// <summary>
  /// Called when a request to close the dialog is occurring.
  /// </summary>
  /// <param name="e">Cancel event arguments.</param>
  protected override void OnFormClosing(FormClosingEventArgs e)
  {
    base.OnFormClosing(e);

    // The timer is stopped only when the close was not cancelled, so a pending selection is not
    // dropped while the dialog stays open.
    if (!e.Cancel)
    {
      _selectionDelayTimer.Stop();
    }
  }

  /// <summary>
  /// Raises the <see cref="Form.Shown" /> event.
  /// </summary>
  /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
  protected override void OnShown(EventArgs e)
  {
    base.OnShown(e);

    if (_treeView.CanFocus)
    {
      _treeView.Focus();
    }
  }

  private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
  {
    // Page switching is held back until the selection settles, so fast arrow-key movement through
    // the tree does not load every page.
    _selectionDelayTimer.Restart();
  }

  private void TxbSearch_TextChanged(object sender, EventArgs e)
  {
    this.SearchText = _txbSearch.Text;
  }

  private void SelectionDelayTimer_Tick(object sender, EventArgs e)
  {
    System.Windows.Forms.Timer t;

    t = _selectionDelayTimer;
    t.Stop();

    // only update if we haven't been disposed
    while (!this.IsDisposed)
    {
      TreeNode node;

      node = _treeView.SelectedNode;

      if (node != null)
      {
        // The selected node's name is the page name, as set in AddPageUiElement.
        this.SelectPage(node.Name);
      }

      break;
    }
  }

  private void InitializeComponent()
  {
    this.components = new Container();
    this._treeView = new TreeView();
    this._txbSearch = new TextBox();
    this._pageHost = new System.Windows.Forms.Panel();
    this._selectionDelayTimer = new System.Windows.Forms.Timer(this.components);
    this.splitContainer1 = new SplitContainer();
    ((System.ComponentModel.ISupportInitialize)this.splitContainer1).BeginInit();
    this.splitContainer1.Panel1.SuspendLayout();
    this.splitContainer1.Panel2.SuspendLayout();
    this.splitContainer1.SuspendLayout();
    this.SuspendLayout();
    // 
    // _treeView
    // 
    this._treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
      | AnchorStyles.Left)
      | AnchorStyles.Right)));
    this._treeView.HideSelection = false;
    this._treeView.Location = new System.Drawing.Point(0, 26);
    this._treeView.Margin = new Padding(0, 3, 0, 0);
    this._treeView.Name = "_treeView";
    this._treeView.Size = new System.Drawing.Size(160, 402);
    this._treeView.TabIndex = 1;
    this._treeView.AfterSelect += this.TreeView_AfterSelect;
    // 
    // _txbSearch
    // 
    this._txbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
      | AnchorStyles.Right)));
    this._txbSearch.CueText = "Search";
    this._txbSearch.Location = new System.Drawing.Point(0, 0);
    this._txbSearch.Margin = new Padding(0, 0, 0, 3);
    this._txbSearch.Name = "_txbSearch";
    this._txbSearch.Size = new System.Drawing.Size(160, 20);
    this._txbSearch.TabIndex = 0;
    this._txbSearch.TextChanged += this.TxbSearch_TextChanged;
    // 
    // _pageHost
    // 
    this._pageHost.Dock = DockStyle.Fill;
    this._pageHost.Location = new System.Drawing.Point(0, 0);
    this._pageHost.Margin = new Padding(0);
    this._pageHost.Name = "_pageHost";
    this._pageHost.Size = new System.Drawing.Size(472, 428);
    this._pageHost.TabIndex = 0;
    // 
    // _selectionDelayTimer
    // 
    this._selectionDelayTimer.Tick += this.SelectionDelayTimer_Tick;
    // 
    // splitContainer1
    // 
    this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
      | AnchorStyles.Left)
      | AnchorStyles.Right)));
    this.splitContainer1.FixedPanel = FixedPanel.Panel1;
    this.splitContainer1.Location = new System.Drawing.Point(12, 12);
    this.splitContainer1.Name = "splitContainer1";
    // 
    // splitContainer1.Panel1
    // 
    this.splitContainer1.Panel1.Controls.Add(this._treeView);
    this.splitContainer1.Panel1.Controls.Add(this._txbSearch);
    // 
    // splitContainer1.Panel2
    // 
    this.splitContainer1.Panel2.Controls.Add(this._pageHost);
    this.splitContainer1.Size = new System.Drawing.Size(640, 428);
    this.splitContainer1.SplitterDistance = 160;
    this.splitContainer1.TabIndex = 0;
    // 
    // TreeOptionsDialog
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.ClientSize = new System.Drawing.Size(664, 481);
    this.Controls.Add(this.splitContainer1);
    this.Name = "TreeOptionsDialog";
    this.Controls.SetChildIndex(this.splitContainer1, 0);
    this.splitContainer1.Panel1.ResumeLayout(false);
    this.splitContainer1.Panel1.PerformLayout();
    this.splitContainer1.Panel2.ResumeLayout(false);
    ((System.ComponentModel.ISupportInitialize)this.splitContainer1).EndInit();
    this.splitContainer1.ResumeLayout(false);
    this.ResumeLayout(false);
  }

  #endregion
}
