/*
 * A drop-down of endpoint definitions whose contents depend on AllowedEndPoints. The constructor
 * only sets layout, and the list is rebuilt from EndPointManager.All each time that property
 * changes. Each item holds its EndPointDefinition in Tag and shows the definition's name,
 * description and small image through HeadedListControlRenderer. SelectEndPoint picks an entry by
 * the definition's runtime type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  public class EndPointComboBox : ImageComboBox
  {
    #region Fields

    private EndPoints _allowedEndPoints;

    #endregion

    #region Constructors

    public EndPointComboBox()
    {
      this.AutoSize = false;
      this.IntegralHeight = false;
      this.DropDownStyle = ComboBoxStyle.DropDownList;
      this.DrawMode = DrawMode.OwnerDrawVariable;
      this.ItemHeight = 36;
    }

    #endregion

    #region Properties

    [Category("Behavior")]
    [DefaultValue(typeof(EndPoints), "None")]
    public virtual EndPoints AllowedEndPoints
    {
      get => _allowedEndPoints;
      set
      {
        // Assigning the current value does nothing. With the default of None, the list stays empty
        // until a different mask is set.
        if (_allowedEndPoints != value)
        {
          _allowedEndPoints = value;

          this.UpdateEndPoints();
        }
      }
    }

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
    public EndPoints EndPoint
    {
      get => (EndPoints)((ImageComboItem)this.SelectedItem).Tag;
      set => this.SelectedItem = this.FindItemByTag(value);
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
    /// Matches by runtime type rather than by instance, so a different object of the same
    /// definition class still selects its entry. The first match wins, and if nothing matches the
    /// selection is left as it was.
    /// </summary>
    public void SelectEndPoint(EndPointDefinition definition)
    {
      int index;
      Type type;

      type = definition.GetType();

      for (index = 0; index < this.Items.Count; ++index)
      {
        if (((EndPointDefinition)((ImageComboItem)this.Items[index]).Tag).GetType() == type)
        {
          this.SelectedIndex = index;
          break;
        }
      }
    }

    protected override IListControlRenderer DefaultRenderer => new HeadedListControlRenderer();

    #endregion

    #region Private Members

    private void AddEndPoint(EndPointDefinition endPoint)
    {
      ImageComboItem item;

      item = new ImageComboItem
      {
        Tag = endPoint,
        Text = $"{endPoint.Name}{Environment.NewLine}{endPoint.Description}",
        Image = endPoint.SmallImage
      };

      this.Items.Add(item);
    }

    private void UpdateEndPoints()
    {
      // At design time the list is left untouched.
      if (!this.IsDesignTime())
      {
        // Clearing the items also drops the current selection. BeginUpdate and EndUpdate stop the
        // control from repainting while the items are replaced.
        this.BeginUpdate();
        this.Items.Clear();

        // Definitions are listed alphabetically by name. A definition is kept when its EndPoints
        // mask shares at least one bit with AllowedEndPoints, so one flagged for two kinds appears
        // if either kind is allowed.
        foreach (EndPointDefinition endPoint in EndPointManager.All.OrderBy(e => e.Name))
        {
          if ((endPoint.EndPoints & this.AllowedEndPoints) != 0)
          {
            this.AddEndPoint(endPoint);
          }
        }

        this.EndUpdate();
      }
    }

    #endregion
  }
}
