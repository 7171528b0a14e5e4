/*
 * Binds a list command to an owner-drawn drop-down list on a tool strip. The constructor loads all
 * of the command's items. After that, item-added and item-removed events copy single changes by
 * position, and a refresh request reloads the whole list. Selection is kept in step in both
 * directions, and each side writes only when the two indexes differ, so the two change handlers do
 * not call each other without end. Drawing goes through an IListControlRenderer, which falls back
 * to ListControlRenderer.DefaultRenderer, and the IListControl members give that renderer the
 * item's bounds, size and items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripComboBox : ToolStripComboBox, IToolbarButton, IListControl
  {
    #region Fields

    private readonly IListCommand _command;
    private Color _highlightBackColor;
    private Color _highlightForeColor;
    private Color _hotTrackColor;
    private bool _fullRowSelect;
    private IListControlRenderer _renderer;

    private ImageList imageList;

    #endregion

    #region  Constructors 

    public CommandToolStripComboBox(IListCommand command)
      : this(command, 200)
    {
    }

    /// <summary>
    /// The width stays fixed because AutoSize is turned off below; the single-argument constructor
    /// passes 200.
    /// </summary>
    public CommandToolStripComboBox(IListCommand command, int width)
      : base(command.Text)
    {
      this._command = command;

      command.EnabledChanged += this.OnCommandPropertyChanged;
      command.ItemAdded += this.OnCommandItemAdded;
      command.ItemRemoved += this.OnItemRemoved;
      command.SelectedIndexChanged += this.OnSelectedIndexChanged;
      command.RefreshRequested += this.OnRefreshRequested;

      this.Name = command.Name;
      this.AutoSize = false;
      this.Width = width;
      this.DropDownStyle = ComboBoxStyle.DropDownList;
      this.Padding = new Padding(2, 0, 2, 0);
      // OwnerDrawFixed sends the painting of every item through OnDrawItem, with all rows the same
      // height.
      this.ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
      this.ComboBox.DrawItem += OnDrawItem;

      this.FullRowSelect = false;
      this.HighlightBackColor = SystemColors.Highlight;
      this.HighlightForeColor = SystemColors.HighlightText;
      this.HotTrackColor = SystemColors.Highlight;

      CommandHelper.InitializeUi(this, command);

      this.UpdateProperties();

      command.Attach();

      // Items are loaded before the selection is set, since SelectedIndex can only point at an
      // entry that exists.
      this.LoadItems();
      // A command with no selection (-1) selects the first item if there is one and otherwise
      // stays at -1. For example, three items with index -1 give 0, while a command index of 2 is
      // used as is. Setting 0 here goes through OnSelectedIndexChanged, which writes 0 back to the
      // command because it differs.
      this.SelectedIndex = command.SelectedIndex == -1 ? (command.Items.Count == 0 ? -1 : 0) : command.SelectedIndex;
    }

    #endregion

    #region  Properties 

    /// <summary>
    /// Gets or sets a value indicating whether to highligh the selected items row instead just instead of just the text
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool FullRowSelect
    {
      get
      {
        return this._fullRowSelect;
      }
      set
      {
        this._fullRowSelect = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color HighlightBackColor
    {
      get
      {
        return this._highlightBackColor;
      }
      set
      {
        this._highlightBackColor = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color HighlightForeColor
    {
      get
      {
        return this._highlightForeColor;
      }
      set
      {
        this._highlightForeColor = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color HotTrackColor
    {
      get
      {
        return this._hotTrackColor;
      }
      set
      {
        this._hotTrackColor = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ImageList ImageList
    {
      get
      {
        return this.imageList;
      }
      set
      {
        this.imageList = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual IListControlRenderer Renderer
    {
      get
      {
        return this._renderer;
      }
      set
      {
        this._renderer = value;

        // The renderer is bound to this control as soon as it is assigned; assigning null stores
        // null and binds nothing.
        value?.Bind(this);
      }
    }

    #endregion

    #region  Methods 

    protected override void Dispose(bool disposing)
    {
      if (disposing && this._command != null)
      {
        this._command.EnabledChanged -= this.OnCommandPropertyChanged;
        this._command.ItemAdded -= this.OnCommandItemAdded;
        this._command.ItemRemoved -= this.OnItemRemoved;
        this._command.SelectedIndexChanged -= this.OnSelectedIndexChanged;
      }

      base.Dispose(disposing);
    }

    protected virtual IListControlRenderer GetRenderer()
    {
      // Assigns the default through the Renderer setter, so the default renderer is also bound to
      // this control the first time an item is drawn.
      if (this.Renderer == null)
      {
        this.Renderer = ListControlRenderer.DefaultRenderer;
      }

      return this.Renderer;
    }

    /// <summary>
    /// Does not call the base method, so the control's own SelectedIndexChanged event is not
    /// raised. The index is only forwarded to the command, and only when it differs, which stops
    /// the loop with the command-side handler.
    /// </summary>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      if (this._command != null && this._command.SelectedIndex != this.SelectedIndex)
      {
        this._command.SelectedIndex = this.SelectedIndex;
      }
    }

    private void LoadItems()
    {
      this.Items.Clear();
      // Cast<object>().ToArray() turns the command's item sequence into the object array that
      // AddRange takes.
      this.Items.AddRange(this._command.Items.Cast<object>().ToArray());
    }

    private void OnDrawItem(object sender, DrawItemEventArgs e)
    {
      IListControlRenderer renderer;
      ListControlDrawItemEventArgs args;
      ImageComboItem item;

      // A negative index means there is no list item to draw, so the control's current Text is
      // drawn instead.
      if (e.Index < 0)
      {
        item = new ImageComboItem(this.Text);
      }
      else if (!(this.Items[e.Index] is ImageComboItem))
      {
        item = new ImageComboItem(this.Items[e.Index].ToString());
      }
      else
      {
        item = (ImageComboItem)this.Items[e.Index];
      }

      renderer = this.GetRenderer();

      // Offset is the left padding, which the constructor sets to 2.
      args = new ListControlDrawItemEventArgs(e, item)
      {
        Image = item.GetImage(this.ImageList),
        Offset = this.Padding.Left
      };

      // Background, then image, then text: each later call paints over what the one before drew.
      renderer.DrawItemBackground(this, args);
      renderer.DrawItemImage(this, args);
      renderer.DrawItemText(this, args);
    }

    private void OnRefreshRequested(object sender, EventArgs e)
    {
      this.LoadItems();
    }

    private void OnCommandItemAdded(object sender, ListItemEventArgs e)
    {
      // Add appends, so the new entry always lands at the end of the list.
      this.Items.Add(e.Item);
    }

    private void OnItemRemoved(object sender, ListItemEventArgs e)
    {
      // Removes by the position the command reports, so both lists must keep the same order for
      // the right entry to be removed.
      this.Items.RemoveAt(e.Index);
    }

    private void OnSelectedIndexChanged(object sender, EventArgs e)
    {
      ToolStrip strip = this.Owner;

      // Unlike the other handlers, this one still runs when the control has no owner, and then
      // applies the index directly.
      if (strip != null && strip.InvokeRequired)
      {
        strip.Invoke(new Action<object, EventArgs>(this.OnSelectedIndexChanged), sender, e);
      }
      else
      {
        // The equality check keeps this write from running OnSelectedIndexChanged, which would
        // otherwise send the index back to the command.
        if (this.SelectedIndex != this._command.SelectedIndex)
        {
          this.SelectedIndex = this._command.SelectedIndex;
        }
      }
    }

    private void UpdateProperties()
    {
      ToolStrip strip = this.Owner;

      if (strip != null)
      {
        if (strip.InvokeRequired)
        {
          strip.Invoke(new MethodInvoker(this.UpdateProperties));
        }
        else
        {
          CommandHelper.UpdateUi(this._command, this);
        }
      }
    }

    private void OnCommandPropertyChanged(object sender, EventArgs e)
    {
      ToolStrip strip = this.Owner;

      if (strip != null)
      {
        if (strip.InvokeRequired)
        {
          strip.Invoke(new Action<object, EventArgs>(this.OnCommandPropertyChanged), sender, e);
        }
        else
        {
          this.UpdateProperties();
        }
      }
    }

    Rectangle IListControl.ClientRectangle
    {
      get
      {
        // Bounds is given in the owning tool strip's coordinates, so the renderer sees where the
        // item sits on the strip.
        return this.Bounds;
      }
    }

    Size IListControl.ClientSize
    {
      get
      {
        return this.Size;
      }
    }

    int IListControl.DefaultItemHeight
    {
      get
      {
        // Reports the item's full height as the row height; setting it is not supported.
        return this.Size.Height;
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    bool IListControl.HideSelection
    {
      get
      {
        return true;
      }
    }

    bool IListControl.IsDroppedDown
    {
      get
      {
        return this.DroppedDown;
      }
    }

    System.Collections.IList IListControl.Items
    {
      get
      {
        return this.Items;
      }
    }

    bool IListControl.WordWrap
    {
      get
      {
        return false;
      }
    }

    #endregion

    void IToolbarButton.Remove()
    {
      throw new NotSupportedException();
    }

    ICommand IUserInterfaceElement.Command
    {
      get
      {
        return this._command;
      }
    }

    IMenu IToolbarButton.Menu
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    IToolbar IToolbarButton.Parent
    {
      get
      {
        // With no owner this returns null; an owner that does not implement IToolbar makes the
        // cast throw InvalidCastException.
        return (IToolbar)this.Owner;
      }
    }

    string IUserInterfaceElement.Name
    {
      get
      {
        return this.Name;
      }
      set
      {
        this.Name = value;
      }
    }

    bool IUserInterfaceElement.Visible
    {
      get
      {
        return this.Visible;
      }
      set
      {
        this.Visible = value;
      }
    }
  }
}
