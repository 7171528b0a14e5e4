using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// An owner-drawn combo box of ImageComboItem entries, drawn by an IListControlRenderer.
  /// </summary>
  public class ImageComboBox : ComboBox, IListControl
  {
    #region Fields

    private ImageList _imageList;

    private IListControlRenderer _renderer;

    #endregion Fields

    #region Constructors

    public ImageComboBox()
    {
      this.DrawMode = DrawMode.OwnerDrawFixed;
      this.FullRowSelect = true;
      this.HighlightBackColor = SystemColors.Highlight;
      this.HighlightForeColor = SystemColors.HighlightText;
      this.HotTrackColor = SystemColors.Highlight;
    }

    #endregion Constructors

    #region Properties

    [DefaultValue(ComboBoxStyle.DropDown)]
    public new virtual ComboBoxStyle DropDownStyle
    {
      get { return base.DropDownStyle; }
      set { base.DropDownStyle = value; }
    }

    [DefaultValue(true)]
    public bool FullRowSelect { get; set; }

    public Color HighlightBackColor { get; set; }

    public Color HighlightForeColor { get; set; }

    public Color HotTrackColor { get; set; }

    [DefaultValue(null)]
    public ImageList ImageList
    {
      get { return _imageList; }
      set
      {
        _imageList = value;
        this.UpdateItemHeight();
        this.Invalidate();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IListControlRenderer Renderer
    {
      get { return _renderer ?? this.DefaultRenderer; }
      set
      {
        _renderer = value;
        _renderer?.Bind(this);
        this.UpdateItemHeight();
        this.Invalidate();
      }
    }

    protected virtual IListControlRenderer DefaultRenderer
    {
      get { return ListControlRenderer.DefaultRenderer; }
    }

    int IListControl.DefaultItemHeight
    {
      get { return this.ItemHeight; }
      set { this.ItemHeight = value; }
    }

    bool IListControl.HideSelection
    {
      get { return false; }
    }

    bool IListControl.IsDroppedDown
    {
      get { return this.DroppedDown; }
    }

    IList IListControl.Items
    {
      get { return this.Items; }
    }

    bool IListControl.WordWrap
    {
      get { return false; }
    }

    #endregion Properties

    #region Methods

    public ImageComboItem FindItemByKey(string key)
    {
      foreach (object item in this.Items)
      {
        if (item is ImageComboItem comboItem && string.Equals(comboItem.Key, key, StringComparison.OrdinalIgnoreCase))
        {
          return comboItem;
        }
      }

      return null;
    }

    public ImageComboItem FindItemByTag(object tag)
    {
      foreach (object item in this.Items)
      {
        if (item is ImageComboItem comboItem && Equals(comboItem.Tag, tag))
        {
          return comboItem;
        }
      }

      return null;
    }

    /// <summary>
    /// Replaces the items with one per value of the enum, showing each value's description.
    /// </summary>
    public void PopulateFromEnum(Type enumType)
    {
      this.BeginUpdate();
      this.Items.Clear();

      foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
      {
        DescriptionAttribute description;

        description = field.GetCustomAttribute<DescriptionAttribute>();

        this.Items.Add(new ImageComboItem(description?.Description ?? field.Name, -1, field.GetValue(null)));
      }

      this.EndUpdate();
    }

    /// <summary>
    /// Selects the first item when nothing is selected.
    /// </summary>
    public void TryEnsureSelection()
    {
      if (this.SelectedIndex == -1 && this.Items.Count != 0)
      {
        this.SelectedIndex = 0;
      }
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      ImageComboItem item;
      ListControlDrawItemEventArgs args;
      IListControlRenderer renderer;

      item = e.Index < 0 ? new ImageComboItem(this.Text) : this.Items[e.Index] as ImageComboItem ?? new ImageComboItem(this.GetItemText(this.Items[e.Index]));
      renderer = this.Renderer;
      args = new ListControlDrawItemEventArgs(e, item)
      {
        Image = item.GetImage(_imageList),
        Offset = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit ? -item.Indent * 10 : 0
      };

      renderer.DrawItemBackground(this, args);
      renderer.DrawItemImage(this, args);
      renderer.DrawItemText(this, args);

      base.OnDrawItem(e);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.UpdateItemHeight();
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      this.UpdateItemHeight();
    }

    private void UpdateItemHeight()
    {
      using (Graphics g = this.CreateGraphics())
      {
        int height;

        height = (int)Math.Ceiling(this.Renderer.MeasureItem(this, g, new ImageComboItem("Wg")).Height);

        if (height > 0 && height != this.ItemHeight)
        {
          this.ItemHeight = height;
        }
      }
    }

    #endregion Methods
  }
}
