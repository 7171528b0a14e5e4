/*
 * Shows a SlicrProject as a tree with a Segments folder and a Slices folder, each holding one node
 * per item whose Name is the item's Guid and whose Tag names its kind. Setting Project moves the
 * event subscriptions to the new project and rebuilds the whole tree. Later project events either
 * patch a node directly or restart one of two timers, and each timer's tick rebuilds one folder
 * once a burst of changes has passed. Selection, activation and the Delete key map a node back to
 * its project item through GetItem, then raise a selection event, open a properties dialog or
 * remove a segment.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.Ui
{
  public class ProjectExplorerTreeView : Cyotek.Windows.Forms.TreeView
  {
    #region Constants

    /// <summary>
    /// Static keys into the control's Events list, so each event stores its handlers there rather
    /// than in a delegate field per instance.
    /// </summary>
    private static readonly object _projectChangedKey = new object();

    private static readonly object _segmentSelectedKey = new object();

    private static readonly object _sliceSelectedKey = new object();

    #endregion

    #region Fields

    private IContainer _components;

    private SlicrProject _project;

    /// <summary>
    /// Restarted on every change that affects segments, so several quick changes lead to a single
    /// rebuild of the segment folder.
    /// </summary>
    private Timer _refreshSegmentsTimer;

    private Timer _refreshSlicesTimer;

    #endregion

    #region Constructors

    public ProjectExplorerTreeView()
      : this(null)
    {
    }

    public ProjectExplorerTreeView(IContainer container)
    {
      if (container != null)
      {
        // Lets a designer container own the control so that it is disposed along with the
        // container.
        container.Add(this);
      }

      this.InitializeComponent();
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler ProjectChanged
    {
      add { this.Events.AddHandler(_projectChangedKey, value); }
      remove { this.Events.RemoveHandler(_projectChangedKey, value); }
    }

    [Category("Action")]
    public event EventHandler<SegmentEventArgs> SegmentSelected
    {
      add { this.Events.AddHandler(_segmentSelectedKey, value); }
      remove { this.Events.RemoveHandler(_segmentSelectedKey, value); }
    }

    [Category("Action")]
    public event EventHandler<SliceEventArgs> SliceSelected
    {
      add { this.Events.AddHandler(_sliceSelectedKey, value); }
      remove { this.Events.RemoveHandler(_sliceSelectedKey, value); }
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public virtual SlicrProject Project
    {
      get { return _project; }
      set
      {
        // Assigning the project that is already set does nothing, so the tree is not rebuilt and
        // ProjectChanged is not raised.
        if (Project != value)
        {
          // The old project is unhooked before the field changes, so its later events no longer
          // reach this tree.
          if (Project != null)
          {
            Project.SegmentAdded -= this.Segments_SegmentAdded;
            Project.SegmentChanged -= this.Segments_SegmentChanged;
            Project.SegmentRemoved -= this.Segments_SegmentRemoved;
            Project.PropertyChanged -= this.Project_PropertyChanged;
          }

          _project = value;

          if (Project != null)
          {
            Project.SegmentAdded += this.Segments_SegmentAdded;
            Project.SegmentChanged += this.Segments_SegmentChanged;
            Project.SegmentRemoved += this.Segments_SegmentRemoved;
            Project.PropertyChanged += this.Project_PropertyChanged;
          }

          // Raised only after the field and the subscriptions are updated; OnProjectChanged
          // rebuilds the tree before calling handlers.
          this.OnProjectChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns null for a null node and for the folder nodes, which have no Tag. For a node tagged
    /// "segment" whose Name is a Guid string, returns the segment with that Id from the project.
    /// </summary>
    public object GetItem(TreeNode treeNode)
    {
      object result = null;

      if (treeNode != null && treeNode.Tag != null)
      {
        // The Tag is compared in lower case, so "Segment" and "segment" select the same case.
        switch (treeNode.Tag.ToString().ToLowerInvariant())
        {
          case "segment":
            // The node Name must be a Guid string, as BuildSegment and BuildSlice write it, or the
            // Guid constructor throws.
            result = this.Project.Segments[new Guid(treeNode.Name)];
            break;

          case "slice":
            result = this.Project.Slices[new Guid(treeNode.Name)];
            break;
        }
      }

      return result;
    }

    public object GetSelectedItem()
    {
      return this.SelectedNode == null ? null : this.GetItem(this.SelectedNode);
    }

    public void SelectItem(Slice slice)
    {
      if (slice != null)
      {
        this.SelectItem(slice.Id);
      }
    }

    public void SelectItem(Segment segment)
    {
      if (segment != null)
      {
        this.SelectItem(segment.Id);
      }
    }

    /// <summary>
    /// Turns a plain node selection into a typed SegmentSelected or SliceSelected event; folder
    /// nodes raise neither.
    /// </summary>
    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      base.OnAfterSelect(e);

      object item = this.GetSelectedItem();

      switch (item)
      {
        case Segment segment:
          this.OnSegmentSelected(new SegmentEventArgs(segment));
          break;
        case Slice slice:
          this.OnSliceSelected(new SliceEventArgs(slice));
          break;
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      switch (this.GetSelectedItem())
      {
        case Segment segment:
          // Only segments can be removed here, and only after the user answers Yes; the Delete key
          // does nothing on a slice or a folder.
          if (e.KeyCode == Keys.Delete && MessageWindow.Show("Are you sure you want to remove this segment?", "Remove",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            segment.Remove();
          }
          break;
      }
    }

    /// <summary>
    /// Activating a segment or slice node opens its properties dialog; activating a folder matches
    /// no case and does nothing.
    /// </summary>
    protected override void OnNodeActivated(TreeViewEventArgs e)
    {
      base.OnNodeActivated(e);

      switch (this.GetItem(e.Node))
      {
        case Segment segment:
          SegmentPropertiesDialog.ShowProperties(segment);
          break;
        case Slice slice:
          SlicePropertiesDialog.ShowProperties(slice);
          break;
      }
    }

    protected virtual void OnProjectChanged(EventArgs e)
    {
      // The tree is rebuilt first, so ProjectChanged handlers see nodes for the new project.
      this.BuildProjectTree();

      if (this.Events[_projectChangedKey] is EventHandler eventHandler)
      {
        eventHandler(this, e);
      }
    }

    protected virtual void OnSegmentSelected(SegmentEventArgs e)
    {
      if (this.Events[_segmentSelectedKey] is EventHandler<SegmentEventArgs> eventHandler)
      {
        eventHandler(this, e);
      }
    }

    protected virtual void OnSliceSelected(SliceEventArgs e)
    {
      if (this.Events[_sliceSelectedKey] is EventHandler<SliceEventArgs> eventHandler)
      {
        eventHandler(this, e);
      }
    }

    private void BuildProjectTree()
    {
      // BeginUpdate and EndUpdate wrap the clear and the rebuild so the control redraws once
      // instead of once per node.
      this.BeginUpdate();

      this.Nodes.Clear();

      // With no project the tree is left empty, with no folder nodes either.
      if (this.Project != null)
      {
        this.BuildSegmentTree();
        this.BuildSliceTree();
      }

      this.EndUpdate();
    }

    private void BuildSegment(Segment segment)
    {
      // The folder's key is "segments"; lookup by key in a TreeNodeCollection ignores case, so
      // "Segments" finds it. The folder must already exist, as BuildSegmentTree creates it first.
      TreeNode root = this.Nodes["Segments"];

      TreeNode node = new TreeNode
      {
        Text = segment.ToString(),
        Name = segment.Id.ToString(),
        ImageKey = "segment.png",
        SelectedImageKey = "segment.png",
        Tag = "segment"
      };

      root.Nodes.Add(node);
    }

    /// <summary>
    /// Creates the Segments folder the first time and only empties it on later calls, so the folder
    /// node stays in place across rebuilds.
    /// </summary>
    private void BuildSegmentTree()
    {
      TreeNode root = this.FindNode("segments", false);

      if (root == null)
      {
        root = new TreeNode
        {
          Text = "Segments",
          Name = "segments",
          ImageKey = "folder.png",
          SelectedImageKey = "folder.png"
        };

        this.Nodes.Add(root);
      }
      else
      {
        root.Nodes.Clear();
      }

      foreach (Segment segment in this.Project.Segments)
      {
        this.BuildSegment(segment);
      }
    }

    private void BuildSlice(Slice slice)
    {
      TreeNode root = this.Nodes["Slices"];

      TreeNode node = new TreeNode
      {
        Text = slice.ToString(),
        Name = slice.Id.ToString(),
        ImageKey = "slice.png",
        SelectedImageKey = "slice.png",
        Tag = "slice"
      };

      root.Nodes.Add(node);
    }

    private void BuildSliceTree()
    {
      TreeNode root = this.FindNode("slices", false);

      if (root == null)
      {
        root = new TreeNode
        {
          Text = "Slices",
          Name = "slices",
          ImageKey = "folder.png",
          SelectedImageKey = "folder.png"
        };

        this.Nodes.Add(root);
      }
      else
      {
        root.Nodes.Clear();
      }

      foreach (Slice slice in this.Project.Slices)
      {
        this.BuildSlice(slice);
      }

      // Only the Slices folder is expanded after a rebuild; the Segments folder keeps whatever
      // state it had.
      root.Expand();
    }

    private void InitializeComponent()
    {
      this._components = new Container();

      this.SuspendLayout();

      // 
      // EnableNodeActivation
      // 
      this.EnableNodeActivation = true;

      this._refreshSegmentsTimer = new Timer(this._components);
      this._refreshSegmentsTimer.Tick += this.BackgroundSegmentRefreshTimer_Tick;

      this._refreshSlicesTimer = new Timer(this._components);
      this._refreshSlicesTimer.Tick += this.BackgroundSliceRefreshTimer_Tick;

      this.ResumeLayout(false);
    }

    private void BackgroundSegmentRefreshTimer_Tick(object sender, EventArgs e)
    {
      // Stopping the timer makes each tick a single rebuild; the timer runs again only when
      // RefreshSegments starts it.
      this._refreshSegmentsTimer.Stop();

      this.BeginUpdate();

      this.BuildSegmentTree();

      this.EndUpdate();
    }

    private void BackgroundSliceRefreshTimer_Tick(object sender, EventArgs e)
    {
      this._refreshSlicesTimer.Stop();

      this.BeginUpdate();

      this.BuildSliceTree();

      this.EndUpdate();
    }

    /// <summary>
    /// A null property name counts as a change to everything, so both folders are scheduled for a
    /// refresh.
    /// </summary>
    private void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == null
          || string.Equals(e.PropertyName, "Segments", StringComparison.InvariantCultureIgnoreCase)
          || string.Equals(e.PropertyName, "Slices", StringComparison.InvariantCultureIgnoreCase))
      {
        this.RefreshSlices();
      }

      if (e.PropertyName == null || string.Equals(e.PropertyName, "Slices", StringComparison.InvariantCultureIgnoreCase))
      {
        this.RefreshSegments();
      }
    }

    private void RefreshSegments()
    {
      // Stop then Start resets the countdown, so a call during a pending wait pushes the rebuild
      // later instead of adding a second one.
      this._refreshSegmentsTimer.Stop();
      this._refreshSegmentsTimer.Start();
    }

    private void RefreshSlices()
    {
      this._refreshSlicesTimer.Stop();
      this._refreshSlicesTimer.Start();
    }

    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    private void Segments_SegmentAdded(object sender, SegmentEventArgs e)
    {
      // The new node is added at once, and the slice folder is rebuilt later by the timer.
      this.BuildSegment(e.Segment);
      this.RefreshSlices();
    }

    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    private void Segments_SegmentChanged(object sender, SegmentEventArgs e)
    {
      this.RefreshSlices();
    }

    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    private void Segments_SegmentRemoved(object sender, SegmentEventArgs e)
    {
      // Finds the node by the segment's Id string and removes it directly; if no node is found,
      // only the slice refresh is scheduled.
      TreeNode node = this.FindNode(e.Segment.Id.ToString());

      if (node != null)
      {
        node.Remove();
      }

      this.RefreshSlices();
    }

    /// <summary>
    /// Passing an Id with no matching node sets SelectedNode to whatever FindNode returns for a
    /// failed search.
    /// </summary>
    private void SelectItem(Guid id)
    {
      this.SelectedNode = this.FindNode(id.ToString());
    }

    protected override void Dispose(bool disposing)
    {
      // _components owns both timers, so disposing it disposes them along with the control.
      if (disposing && this._components != null)
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion
  }
}
