/*
 * A drop-down list offering the four copy modes. HeadedListControlRenderer draws each mode as an
 * icon with a title line and a help line. The CopyMode property maps the selection to and from the
 * CopyMode value stored in each item's Tag. Layout properties are set in the constructor and
 * hidden from designer serialization, so no stored designer values are written for them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  public class CopyModeComboBox : ImageComboBox
  {
    #region Constructors

    public CopyModeComboBox()
    {
      this.AutoSize = false;
      this.IntegralHeight = false;
      this.DropDownStyle = ComboBoxStyle.DropDownList;
      this.DrawMode = DrawMode.OwnerDrawVariable;
      // A fixed 36-pixel row height leaves room for the two text lines each item holds.
      this.ItemHeight = 36;

      this.AddItem(CopyMode.Copy, Strings.CopyModeCopy, Strings.CopyModeCopyHelp, Icons.CopyModeCopy);
      this.AddItem(CopyMode.Mirror, Strings.CopyModeMirror, Strings.CopyModeMirrorHelp, Icons.CopyModeMirror);
      this.AddItem(CopyMode.Move, Strings.CopyModeMove, Strings.CopyModeMoveHelp, Icons.CopyModeMove);
      this.AddItem(CopyMode.Delete, Strings.CopyModeDelete, Strings.CopyModeDeleteHelp, Icons.CopyModeDelete);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DefaultValue(false)]
    public override bool AutoSize
    {
      get => base.AutoSize;
      set => base.AutoSize = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CopyMode CopyMode
    {
      // Needs a selection: with none, SelectedItem is null and reading its Tag throws.
      get => (CopyMode)((ImageComboItem)this.SelectedItem).Tag;
      set => this.SelectedItem = this.FindItemByTag(value);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new DrawMode DrawMode
    {
      get => base.DrawMode;
      set => base.DrawMode = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ComboBoxStyle DropDownStyle
    {
      get => base.DropDownStyle;
      set => base.DropDownStyle = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool IntegralHeight
    {
      get => base.IntegralHeight;
      set => base.IntegralHeight = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new int ItemHeight
    {
      get => base.ItemHeight;
      set => base.ItemHeight = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ObjectCollection Items => base.Items;

    #endregion

    #region Methods

    /// <summary>
    /// Each access of this property creates a new renderer.
    /// </summary>
    protected override IListControlRenderer DefaultRenderer => new HeadedListControlRenderer();

    #endregion

    #region Private Members

    private void AddItem(CopyMode copyMode, string title, string description, Image image)
    {
      ImageComboItem item;

      // Title and help text are joined with a line break in a single Text string. For example, the
      // Copy entry becomes its title, a newline, and then its help text.
      item = new ImageComboItem
      {
        Tag = copyMode,
        Text = $"{title}{Environment.NewLine}{description}",
        Image = image
      };

      this.Items.Add(item);
    }

    #endregion
  }
}
