/*
 * Shows option categories as a tree on the left and hosts the selected category's editor in a
 * scrolling panel on the right. Each node's Name holds its category's Id as a string, and this
 * links both directions. GetNodeForCategory finds a node by that string, and selecting a node
 * parses it back into a Guid for SelectCategory. The base OptionsDialog drives the work through
 * the overridden hooks for adding categories, choosing the editor host and reacting to selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class TreeOptionsDialog : OptionsDialog
  {
    #region Fields

    private IContainer _components;

    private Cyotek.Windows.Forms.TreeView _pagesTreeView;

    private Panel _pagesTreeViewPanel;

    #endregion

    #region  Constructors 

    public TreeOptionsDialog(IApplication application, IPropertyCategory category, LoadPropertyValueDelegate loadPropertyValueDelegate, SavePropertyValueDelegate savePropertyValueDelegate, Action applyNotificationAction)
      : base(application, category, loadPropertyValueDelegate, savePropertyValueDelegate, applyNotificationAction)
    {
      this.InitializeComponent();
    }

    #endregion

    #region Instance Members

    /// <summary>
    /// A category that already has a node is ignored. One with no parent, or a parent with an empty
    /// Id, goes at the root; any other is added under its parent's node, so parents must be added
    /// before their children.
    /// </summary>
    protected override void AddCategoryUiElement(IPropertyCategory category)
    {

      TreeNode parentNode;
      parentNode = this.GetNodeForCategory(category);

      if (parentNode == null)
      {
        TreeNode node;

        node = new TreeNode();
        node.Text = category.Text;
        node.Name = category.Id.ToString();
        node.Tag = category;

        TreeNodeCollection nodes;
        nodes = (category.Parent == null || category.Parent.Id == Guid.Empty ? _pagesTreeView.Nodes : this.GetNodeForCategory(category.Parent).Nodes);

        nodes.Add(node);
      }
    }

    protected override Control GetCategoryEditorHost(IPropertyCategory page)
    {
      return _pagesTreeViewPanel;
    }

    /// <summary>
    /// The category must already have a node. That node is selected, scrolled into view, and
    /// expanded if it has children, before the base handling runs.
    /// </summary>
    protected override void OnCategorySelected(IPropertyCategory category)
    {
      TreeNode node;

      node = this.GetNodeForCategory(category);

      _pagesTreeView.SelectedNode = node;
      node.EnsureVisible();
      if (node.Nodes.Count != 0)
      {
        node.Expand();
      }

      base.OnCategorySelected(category);
    }

    /// <summary>
    /// If nothing is selected after the base load, the first root node is chosen, so only an empty
    /// tree opens with no page selected.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      if (_pagesTreeView.SelectedNode == null)
      {
        int nodeCount;

        nodeCount = _pagesTreeView.Nodes.Count;
        if (nodeCount != 0)
        {
          _pagesTreeView.SelectedNode = _pagesTreeView.Nodes[0];
        }
      }

      if (_pagesTreeView.SelectedNode != null)
      {
        _pagesTreeView.SelectedNode.EnsureVisible();
        if (_pagesTreeView.SelectedNode.Nodes.Count != 0)
        {
          _pagesTreeView.SelectedNode.Expand();
        }
      }

      // The form is centered on its parent here only when the options panel is hidden and the
      // start position is CenterParent.
      if (!this.ShowOptionsPanel && this.StartPosition == FormStartPosition.CenterParent)
      {
        this.CenterFormToParent();
      }
    }

    private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      this.SelectCategory(new Guid(e.Node.Name));
    }

    private TreeNode GetNodeForCategory(IPropertyCategory category)
    {
      return _pagesTreeView.FindNode(category.Id.ToString());
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The tree keeps a fixed 200-pixel width and is anchored left. The panel starts at x 218 and
    /// is anchored on all sides, so it takes any resizing.
    /// </summary>
    private void InitializeComponent()
    {
      _pagesTreeView = new Cyotek.Windows.Forms.TreeView();
      _pagesTreeViewPanel = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // _pagesTreeView
      // 
      _pagesTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      _pagesTreeView.HideSelection = false;
      _pagesTreeView.Location = new Point(12, 12);
      _pagesTreeView.Name = "_pagesTreeView";
      _pagesTreeView.Size = new Size(200, 508);
      _pagesTreeView.TabIndex = 0;
      _pagesTreeView.AfterSelect += TreeView_AfterSelect;
      // 
      // _pagesTreeViewPanel
      // 
      _pagesTreeViewPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _pagesTreeViewPanel.AutoScroll = true;
      _pagesTreeViewPanel.Location = new Point(218, 12);
      _pagesTreeViewPanel.Name = "_pagesTreeViewPanel";
      _pagesTreeViewPanel.Size = new Size(554, 508);
      _pagesTreeViewPanel.TabIndex = 1;
      // 
      // TreeOptionsDialog
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(784, 561);
      this.Controls.Add(_pagesTreeViewPanel);
      this.Controls.Add(_pagesTreeView);
      this.Name = "OptionsTreeForm";
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.Controls.SetChildIndex(_pagesTreeView, 0);
      this.Controls.SetChildIndex(_pagesTreeViewPanel, 0);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
