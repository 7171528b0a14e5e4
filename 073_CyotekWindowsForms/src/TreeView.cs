/*
 * Extends the WinForms tree view with node activation, context-click events and a customisable
 * label-edit pipeline. Activation comes from Enter or a double-click on a node, and context clicks
 * come from a right mouse release or the context menu key. Label editing is split in two.
 * OnBeforeLabelEdit asks handlers for the text to edit and writes it into the native edit box.
 * OnAfterLabelEdit then stops the native commit, runs validation and sets the display text itself.
 * The two share _originalNodeText so that a rejected edit can reopen with the user's typed text.
 * When the handle is created, the control turns on native double buffering and, on Vista or later,
 * applies the Explorer theme.
 */
namespace Cyotek.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using Cyotek.Win32;

  /// <summary>
  /// Drop in replacement for the standard WinForms TreeView, with various tweaks to more closely match the behaviour
  /// of the Windows Explorer TreeView control.
  /// </summary>
  public class TreeView : System.Windows.Forms.TreeView
  {

    #region Constants

    /// <summary>
    /// Extended style bit sent to TVM_SETEXTENDEDSTYLE as both the mask and the value, so only this
    /// bit is switched on.
    /// </summary>
    private const int TVS_EX_DOUBLEBUFFER = 4;

    #endregion Constants

    #region Instance Fields

    /// <summary>
    /// Each static object below is a unique key into the inherited Events list, where the matching
    /// event's delegates are stored and looked up by the On* raisers.
    /// </summary>
    private static readonly object _nodeActivatedEvent;

    private static readonly object _nodeContextClickEvent;

    private static readonly object _autoNodeSelectChanged;

    private static readonly object _requestDisplayTextEvent;

    private static readonly object _requestEditTextEvent;

    private static readonly object _enableNodeActivationEvent;

    private static readonly object _validateLabelEditEvent;

    private bool _autoNodeSelect;

    private bool _nodeActivation;

    /// <summary>
    /// Holds the label from a rejected edit so the edit that follows reopens with it;
    /// OnBeforeLabelEdit reads it and then resets it to null.
    /// </summary>
    private string _originalNodeText;

    #endregion Instance Fields

    #region Constructors

    /// <summary>
    /// Initializes the <see cref="TreeView"/> class.
    /// </summary>
    static TreeView()
    {
      _nodeActivatedEvent = new object();
      _nodeContextClickEvent = new object();
      _autoNodeSelectChanged = new object();
      _requestDisplayTextEvent = new object();
      _requestEditTextEvent = new object();
      _enableNodeActivationEvent = new object();
      _validateLabelEditEvent = new object();
    }

    public TreeView()
    {
      // The field starts false, so this assignment takes the changed branch and raises
      // AutoNodeSelectChanged, which has no subscribers yet during construction.
      this.AutoNodeSelect = true;
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Occurs when the AutoNodeSelect property value changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler AutoNodeSelectChanged
    {
      add => this.Events.AddHandler(_autoNodeSelectChanged, value);
      remove => this.Events.RemoveHandler(_autoNodeSelectChanged, value);
    }

    /// <summary>
    /// Occurs when the EnableNodeActivation property value changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler EnableNodeActivationChanged
    {
      add => this.Events.AddHandler(_enableNodeActivationEvent, value);
      remove => this.Events.RemoveHandler(_enableNodeActivationEvent, value);
    }

    /// <summary>
    /// Occurs when a node is activated
    /// </summary>
    [Category("Action")]
    public event EventHandler<TreeViewEventArgs> NodeActivated
    {
      add => this.Events.AddHandler(_nodeActivatedEvent, value);
      remove => this.Events.RemoveHandler(_nodeActivatedEvent, value);
    }

    /// <summary>
    /// Occurs when a node is context clicked
    /// </summary>
    [Category("Action")]
    public event EventHandler<TreeViewEventArgs> NodeContextClick
    {
      add => this.Events.AddHandler(_nodeContextClickEvent, value);
      remove => this.Events.RemoveHandler(_nodeContextClickEvent, value);
    }

    [Category("Behavior")]
    public event EventHandler<NodeRequestTextEventArgs> RequestDisplayText
    {
      add => this.Events.AddHandler(_requestDisplayTextEvent, value);
      remove => this.Events.RemoveHandler(_requestDisplayTextEvent, value);
    }

    [Category("Behavior")]
    public event EventHandler<NodeRequestTextEventArgs> RequestEditText
    {
      add => this.Events.AddHandler(_requestEditTextEvent, value);
      remove => this.Events.RemoveHandler(_requestEditTextEvent, value);
    }

    [Category("Behavior")]
    public event EventHandler<NodeLabelEditEventArgs> ValidateLabelEdit
    {
      add => this.Events.AddHandler(_validateLabelEditEvent, value);
      remove => this.Events.RemoveHandler(_validateLabelEditEvent, value);
    }

    #endregion Events

    #region Properties

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool AutoNodeSelect
    {
      get => _autoNodeSelect;
      set
      {
        // The event is raised only on a real change; assigning the current value does nothing.
        if (this.AutoNodeSelect != value)
        {
          _autoNodeSelect = value;
          this.OnAutoNodeSelectChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    public bool CanDemote => this.SelectedNode?.PrevNode != null;

    [Browsable(false)]
    public bool CanMoveDown => this.SelectedNode?.NextNode != null;

    [Browsable(false)]
    public bool CanMoveUp => this.SelectedNode?.PrevNode != null;

    /// <summary>
    /// True only for a selected node that has a parent, so root nodes and an empty selection give
    /// false.
    /// </summary>
    [Browsable(false)]
    public bool CanPromote => this.SelectedNode?.Parent != null;

    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool EnableNodeActivation
    {
      get => _nodeActivation;
      set
      {
        if (this.EnableNodeActivation != value)
        {
          _nodeActivation = value;
          this.OnEnableNodeActivationChanged(EventArgs.Empty);
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Virtual hook that subclasses can override to refuse editing for particular nodes;
    /// StartLabelEdit uses it as its gate.
    /// </summary>
    public virtual bool CanEditNode(TreeNode treeNode)
    {
      return treeNode != null && this.LabelEdit;
    }

    public TreeNode FindNode(string key)
    {
      return this.FindNode(key, true);
    }

    /// <summary>
    /// Nodes.Find matches on node Name, not Text, and looks in descendants when searchChildren is
    /// true. With no match the result is null and with one match it is that node. If two nodes
    /// share the key, an ArgumentException is thrown rather than either node being picked.
    /// </summary>
    public TreeNode FindNode(string key, bool searchChildren)
    {
      TreeNode[] items;
      TreeNode result;

      items = this.Nodes.Find(key, searchChildren);

      switch (items.Length)
      {
        case 0:
          result = null;
          break;
        case 1:
          result = items[0];
          break;
        default:
          throw new ArgumentException(ExceptionMessages.TreeView_MultipleKeyMatches, nameof(key));
      }

      return result;
    }

    public virtual void StartLabelEdit()
    {
      TreeNode node = this.SelectedNode;

      // CanEditNode also rejects a null selection, so node cannot be null by the time IsEditing is
      // read.
      if (this.LabelEdit && this.CanEditNode(node) && !node.IsEditing)
      {
        node.BeginEdit();
      }
    }

    protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
    {
      // A null Label means the user left the edit without changing anything, so the native
      // behaviour is left alone.
      if (e.Label != null)
      {
        NodeLabelEditEventArgs args;

        // The native commit is always cancelled; the node text is set below only when validation
        // passes and display text is not cancelled.
        e.CancelEdit = true;

        args = new NodeLabelEditEventArgs(e.Node, e.Label);
        this.OnValidateLabelEdit(args);

        if (args.CancelEdit)
        {
          // Saving the rejected label and calling BeginEdit again reopens the editor on the text
          // the user typed, and OnBeforeLabelEdit then skips RequestEditText.
          this._originalNodeText = e.Label;
          e.Node.BeginEdit();
        }
        else
        {
          NodeRequestTextEventArgs displayArgs;

          displayArgs = new NodeRequestTextEventArgs(e.Node, e.Label);
          this.OnRequestDisplayText(displayArgs);

          if (!displayArgs.Cancel)
          {
            // Handlers can change displayArgs.Label, so the shown text may differ from the text
            // the user typed.
            e.Node.Text = displayArgs.Label;
          }
        }
      }

      base.OnAfterLabelEdit(e);
    }

    protected virtual void OnAutoNodeSelectChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_autoNodeSelectChanged];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
    {
      TreeNode node;
      string label;

      node = e.Node;
      // After a rejected edit the saved label wins; otherwise the node's current text is used.
      label = this._originalNodeText ?? e.Node.Text;
      {
        NodeRequestTextEventArgs args;

        args = new NodeRequestTextEventArgs(node, label);

        // RequestEditText is raised only for a fresh edit, so handlers do not overwrite text the
        // user is re-editing after a rejection.
        if (this._originalNodeText == null)
        {
          this.OnRequestEditText(args);
        }

        // Cleared at once so the saved label applies to one edit only.
        this._originalNodeText = null;

        if (args.Cancel)
        {
          e.CancelEdit = true;
        }
        {
          if (!e.CancelEdit)
          {
            IntPtr handle;

            // TVM_GETEDITCONTROL returns the handle of the native edit box, and WM_SETTEXT
            // replaces its contents with the label the handlers chose; if no edit box exists,
            // nothing is written.
            handle = NativeMethods.SendMessage(this.Handle, NativeMethods.TVM_GETEDITCONTROL, IntPtr.Zero, IntPtr.Zero);

            if (handle != IntPtr.Zero)
            {
              NativeMethods.SendMessage(handle, NativeMethods.WM_SETTEXT, IntPtr.Zero, args.Label);
            }
          }
        }
      }

      base.OnBeforeLabelEdit(e);
    }

    protected virtual void OnEnableNodeActivationChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_enableNodeActivationEvent];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      nint exStyle;

      // Sent before the base call, once the handle exists.
      exStyle = NativeMethods.SendMessage(this.Handle, NativeMethods.TVM_SETEXTENDEDSTYLE, (IntPtr)TVS_EX_DOUBLEBUFFER, (IntPtr)TVS_EX_DOUBLEBUFFER);

      base.OnHandleCreated(e);

      // In the designer the default look is kept and no theme is applied.
      if (!Extensions.IsDesignTime(this))
      {
        if (OS.IsVistaOrGreater)
        {
          // Hiding the lines, together with the Explorer theme, gives the look of the system's
          // folder tree; older systems keep connector lines.
          this.ShowLines = false;

          NativeMethods.SetWindowTheme(this.Handle, "Explorer", null);
        }
        else
        {
          this.ShowLines = true;
        }
      }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      TreeNode node = this.SelectedNode;

      // F2 starts an edit only when label editing is on and the selected node is not already being
      // edited.
      if (e.KeyCode == Keys.F2 && this.LabelEdit && node != null && !node.IsEditing)
      {
        node.BeginEdit();
      }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      if (e.KeyChar == (char)Keys.Enter && this.EnableNodeActivation && this.SelectedNode != null)
      {
        // Marked handled before the base call so the key is treated as consumed once it has
        // activated the node.
        e.Handled = true;
        this.OnNodeActivated(new TreeViewEventArgs(this.SelectedNode));
      }

      base.OnKeyPress(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      TreeNode node = this.SelectedNode;

      // The context menu key raises NodeContextClick for the current selection; unlike a right
      // click, the selection is not changed.
      if (Extensions.IsContextMenuHotKey(e.KeyData) && node != null)
      {
        this.OnNodeContextClick(new TreeViewEventArgs(node));
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        TreeNode node;

        // Hit test at the release point; releasing over empty space raises nothing.
        node = this.GetNodeAt(e.X, e.Y);

        if (node != null)
        {
          if (this.AutoNodeSelect)
          {
            // Selecting before raising the event lets handlers treat SelectedNode as the clicked
            // node.
            this.SelectedNode = node;
          }

          this.OnNodeContextClick(new TreeViewEventArgs(node));
        }
      }

      base.OnMouseUp(e);
    }

    /// <summary>
    /// Raises the <see cref="NodeActivated"/> event
    /// </summary>
    /// <param name="e">The arguments for the event.</param>
    protected virtual void OnNodeActivated(TreeViewEventArgs e)
    {
      EventHandler<TreeViewEventArgs> handler;

      handler = (EventHandler<TreeViewEventArgs>)this.Events[_nodeActivatedEvent];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="NodeContextClick"/> event
    /// </summary>
    /// <param name="e">The arguments for the event.</param>
    protected virtual void OnNodeContextClick(TreeViewEventArgs e)
    {
      EventHandler<TreeViewEventArgs> handler;

      handler = (EventHandler<TreeViewEventArgs>)this.Events[_nodeContextClickEvent];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
    {
      // Without FullRowSelect the click must land inside the node's own bounds, so a double-click
      // on blank space in the row does not activate. When the node is activated, the base method
      // is not called, so NodeMouseDoubleClick is not raised.
      if (this.EnableNodeActivation && e.Node != null && (this.FullRowSelect || e.Node.Bounds.Contains(e.Location)))
      {
        this.OnNodeActivated(new TreeViewEventArgs(e.Node));
      }
      else
      {
        base.OnNodeMouseDoubleClick(e);
      }
    }

    protected virtual void OnRequestDisplayText(NodeRequestTextEventArgs e)
    {
      EventHandler<NodeRequestTextEventArgs> handler;

      handler = (EventHandler<NodeRequestTextEventArgs>)this.Events[_requestDisplayTextEvent];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnRequestEditText(NodeRequestTextEventArgs e)
    {
      EventHandler<NodeRequestTextEventArgs> handler;

      handler = (EventHandler<NodeRequestTextEventArgs>)this.Events[_requestEditTextEvent];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnValidateLabelEdit(NodeLabelEditEventArgs e)
    {
      EventHandler<NodeLabelEditEventArgs> handler;

      handler = (EventHandler<NodeLabelEditEventArgs>)this.Events[_validateLabelEditEvent];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Removes the node and adds it back under the same parent, which places it last among its
    /// siblings, then selects it. Root nodes, which have no parent, are left untouched. BeginUpdate
    /// and EndUpdate surround the move so the tree repaints once.
    /// </summary>
    protected void ReplaceNode(TreeNode treeNode)
    {
      TreeNode parentNode;

      parentNode = treeNode.Parent;

      if (parentNode != null)
      {
        this.BeginUpdate();

        treeNode.Remove();
        parentNode.Nodes.Add(treeNode);

        this.SelectedNode = treeNode;

        this.EndUpdate();
      }
    }

    #endregion Methods

    #region Overrides

    /// <summary>
    /// Processes Windows messages.
    /// </summary>
    /// <param name="m">The Windows Message to process.</param>
    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        case NativeMethods.TVM_DELETEITEM:
          {
            // TVI_ROOT as the item, or a zero lParam, tells TVM_DELETEITEM to delete every item.
            const int TVI_ROOT = -0x10000;

            // Checked before the base processes the deletion, so the selection is cleared and
            // AfterSelect is raised with a null node. Listeners then see an empty selection when
            // the whole tree is cleared or is already empty.
            if (m.LParam == new IntPtr(TVI_ROOT) || m.LParam == IntPtr.Zero || this.Nodes.Count == 0)
            {
              this.SelectedNode = null;
              this.OnAfterSelect(new TreeViewEventArgs(null));
            }
          }
          break;
      }
      base.WndProc(ref m);
    }

    #endregion Overrides
  }
}
