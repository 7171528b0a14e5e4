/*
 * Hosts named toolbars in a ToolStripContainer and exposes them as a collection. Add creates a
 * CommandToolStrip and joins it to the top panel after the toolbars on the last row, wrapping to a
 * new row when it would not fit. Remove and Clear detach and dispose toolbars, raising
 * ToolbarRemoved before each one goes. _itemCount is raised by Add and lowered by RemoveControl,
 * and Count reports it. LayoutToolbars repacks the top and bottom panels into rows using measured
 * widths. Enumeration and integer indexing cover only the top panel, while name lookup searches
 * all four panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripContainer : ToolStripContainer, IToolbarCollection
  {
    #region Constants

    /// <summary>
    /// Keys into the inherited Events list, so handlers for the two toolbar events share one
    /// handler store instead of needing separate delegate fields.
    /// </summary>
    private static readonly object EventToolbarAddedKey = new object();

    private static readonly object EventToolbarRemovedKey = new object();

    #endregion

    #region Fields

    /// <summary>
    /// Changed only by Add and RemoveControl, so toolbars placed in the panels by other means are
    /// not counted.
    /// </summary>
    private int _itemCount;

    private IContainer _components;

    #endregion

    #region Constructors

    public CommandToolStripContainer()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler<ToolbarEventArgs> ToolbarAdded
    {
      add => this.Events.AddHandler(EventToolbarAddedKey, value);
      remove => this.Events.RemoveHandler(EventToolbarAddedKey, value);
    }

    [Category("Action")]
    public event EventHandler<ToolbarEventArgs> ToolbarRemoved
    {
      add => this.Events.AddHandler(EventToolbarRemovedKey, value);
      remove => this.Events.RemoveHandler(EventToolbarRemovedKey, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int Count => this._itemCount;

    /// <summary>
    /// Panels are searched top, left, right, bottom, and the first match wins; the comparison
    /// ignores case, so "File" finds "file". Returns null when no panel has the name.
    /// </summary>
    public IToolbar this[string name] => this.FindToolbar(new[] { this.TopToolStripPanel, this.LeftToolStripPanel, this.RightToolStripPanel, this.BottomToolStripPanel }, name);

    /// <summary>
    /// Walks the top-panel enumeration to the given position.
    /// </summary>
    public IToolbar this[int index] => this.ElementAt(index);

    #endregion

    #region Methods

    public void LayoutToolbars()
    {
      this.ReorderPanels(this.TopToolStripPanel);
      this.ReorderPanels(this.BottomToolStripPanel);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    protected virtual void OnToolbarAdded(ToolbarEventArgs e)
    {
      EventHandler<ToolbarEventArgs> handler;

      handler = (EventHandler<ToolbarEventArgs>)this.Events[EventToolbarAddedKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnToolbarRemoved(ToolbarEventArgs e)
    {
      EventHandler<ToolbarEventArgs> handler;

      handler = (EventHandler<ToolbarEventArgs>)this.Events[EventToolbarRemovedKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    private IToolbar FindToolbar(IEnumerable<ToolStripPanel> panels, string name)
    {
      IToolbar result;

      result = null;

      foreach (ToolStripPanel panel in panels)
      {
        result = panel.Controls.OfType<IToolbar>().FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        if (result != null)
        {
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Starts at 12 and adds the width of each available item; items that are not image-only and
    /// exactly 23 wide also add their measured text width. For example, available items 23 wide
    /// with text measuring 20 and 30 wide give 12 + 23 + 20 + 30 = 85.
    /// </summary>
    private int GetToolstripWidth(ToolStrip toolstrip)
    {
      int result;

      result = 12;

      foreach (ToolStripItem item in toolstrip.Items)
      {
        if (item.Available)
        {
          result += item.Width;

          if (item.DisplayStyle != ToolStripItemDisplayStyle.Image)
          {
            if (item.Width == 23)
            {
              Size textSize;

              result += (textSize = TextRenderer.MeasureText(item.Text, item.Font, item.Size, TextFormatFlags.HidePrefix | TextFormatFlags.NoPadding)).Width;
            }
          }
        }
      }

      return result;
    }

    private void InitializeComponent()
    {
      _components = new Container();
    }

    /// <summary>
    /// Always takes the first child because RemoveControl takes it out of the collection, so the
    /// loop ends once the panel is empty.
    /// </summary>
    private void RemovedAllControls(Control control)
    {
      while (control.Controls.Count > 0)
      {
        Control child;

        child = control.Controls[0];
        this.RemoveControl(child);
      }
    }

    private void RemoveControl(Control control)
    {
      // Raised before the control is detached and disposed, so handlers still see the toolbar in
      // its panel.
      this.OnToolbarRemoved(new ToolbarEventArgs((IToolbar)control));

      this._itemCount--;

      control.Parent.Controls.Remove(control);

      control.Dispose();
    }

    private void ReorderPanels(ToolStripPanel panel)
    {
      Padding margin;
      int toolstripLeft;
      int toolstripTop;
      int maxToolstripWidth;

      margin = panel.RowMargin;
      toolstripLeft = margin.Left;
      toolstripTop = margin.Top;
      maxToolstripWidth = panel.Width - margin.Horizontal;

      // get a copy of the list
      List<Control> controls;

      // Copied first because the Clear below empties panel.Controls, and the copy keeps the
      // original order for re-adding.
      controls = panel.Controls.OfType<Control>().ToList();

      // clear the controls
      panel.Controls.Clear();

      // re-layout the controls
      foreach (Control c in controls)
      {
        // discover the width of the item
        int width;
        ToolStrip t;

        t = c as ToolStrip;
        width = t != null ? this.GetToolstripWidth(t) : c.Width;

        // can we fit on the same row?
        if (toolstripLeft + width > maxToolstripWidth)
        {
          // nope, start a new row
          margin = panel.RowMargin;
          toolstripLeft = margin.Left;
          // The new row sits one control height below, measured from the control being placed.
          toolstripTop += c.Height;
        }

        if (t != null)
        {
          panel.Join(t, new Point(toolstripLeft, toolstripTop));
        }
        else
        {
          panel.Controls.Add(c);
          c.Location = new Point(toolstripLeft, toolstripTop);
        }

        // record the width
        toolstripLeft += width;
      }
    }

    #endregion

    #region IToolbarCollection Interface

    public IToolbar Add(string name)
    {
      return this.Add(name, name);
    }

    public IToolbar Add(string name, string text)
    {
      return this.Add(name, text, true);
    }

    public IToolbar Add(string name, bool visible)
    {
      return this.Add(name, name, visible);
    }

    public IToolbar Add(string name, string text, bool visible)
    {
      ToolStripPanel panel;
      Padding margin;
      int toolstripLeft;
      int toolstripTop;
      CommandToolStrip toolstrip;

      this._itemCount++;

      toolstrip = new CommandToolStrip(name, visible) { Text = text };

      // "pre calc" the rows to make life easier
      toolstripTop = Math.Max(0, this.TopToolStripPanel.Rows.Length - 1) * toolstrip.Height;

      panel = this.TopToolStripPanel;
      margin = panel.RowMargin;
      toolstripLeft = margin.Left;

      // see how many controls are on the last row
      foreach (Control t in panel.Controls.OfType<Control>())
      {
        // Only controls already on the last row add to the left offset.
        if (t.Top == toolstripTop)
        {
          toolstripLeft += t.Width;

          // if there is room, plunk it on the last row
          // otherwise create a new row
          if (toolstripLeft + toolstrip.Width >= panel.Width)
          {
            toolstripLeft = 0;
            toolstripTop += t.Height;
          }
        }
      }

      this.TopToolStripPanel.Join(toolstrip, toolstripLeft, toolstripTop);

      // Raised after Join, so handlers receive a toolbar already placed in the top panel.
      this.OnToolbarAdded(new ToolbarEventArgs(toolstrip));

      return toolstrip;
    }

    public void Clear()
    {
      this.RemovedAllControls(this.TopToolStripPanel);
      this.RemovedAllControls(this.LeftToolStripPanel);
      this.RemovedAllControls(this.BottomToolStripPanel);
      this.RemovedAllControls(this.RightToolStripPanel);
    }

    IEnumerator<IToolbar> IEnumerable<IToolbar>.GetEnumerator()
    {
      return this.TopToolStripPanel.Controls.OfType<IToolbar>().GetEnumerator();
    }

    public IEnumerator GetEnumerator()
    {
      return ((IEnumerable<IToolbar>)this).GetEnumerator();
    }

    public void Remove(string name)
    {
      this.RemoveControl((Control)this[name]);
    }

    #endregion
  }
}
