/*
 * Implements a drop-down list of anchor edges that mirrors its value into an optional linked
 * AnchorEdgeEditor. Setting AnchorEdge, from code or from a list selection, runs
 * OnAnchorEdgeChanged. That method pushes the value to the linked editor, re-syncs the selected
 * item and raises AnchorEdgeChanged. The two controls can link to each other without looping,
 * because each setter ignores a value equal to the current one.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace Cyotek.Drawing.Imaging.Effects.Design
{
  [DefaultProperty(nameof(AnchorEdge))]
  [DefaultEvent(nameof(AnchorEdgeChanged))]
  public class AnchorEdgeComboBox : ImageComboBox
  {
    #region Private Fields

    /// <summary>
    /// Backing value for AnchorEdge; the selected list item is derived from it, never the reverse,
    /// except through OnSelectedIndexChanged.
    /// </summary>
    private AnchorEdge _anchorEdge;

    #endregion

    #region Private Constant Fields

    private static readonly object _eventAnchorEdgeChanged = new object();

    #endregion

    #region Constructors

    public AnchorEdgeComboBox()
    {
      this.DropDownStyle = ComboBoxStyle.DropDownList;
      this.AnchorEdge = AnchorEdge.TopLeft;

      // Items are only populated outside design time, so the designer shows an empty list.
      if (!this.IsDesignTime())
      {
        this.Fill();
      }
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler AnchorEdgeChanged
    {
      add
      {
        this.Events.AddHandler(_eventAnchorEdgeChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(_eventAnchorEdgeChanged, value);
      }
    }

    #endregion

    #region Properties

    [DefaultValue(AnchorEdge.TopLeft)]
    [Category("Appearance")]
    public virtual AnchorEdge AnchorEdge
    {
      get
      {
        return _anchorEdge;
      }
      set
      {
        // The equality check ends the round trip with a linked editor: it sets our value back to
        // what we just sent, and nothing fires again.
        if (this.AnchorEdge != value)
        {
          _anchorEdge = value;
          this.OnAnchorEdgeChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DefaultValue(typeof(ComboBoxStyle), nameof(ComboBoxStyle.DropDownList))]
    public new ComboBoxStyle DropDownStyle
    {
      get
      {
        return base.DropDownStyle;
      }
      set
      {
        base.DropDownStyle = value;
      }
    }

    [DefaultValue(typeof(AnchorEdgeEditor), null)]
    public AnchorEdgeEditor LinkedEditor { get; set; }

    #endregion

    #region Protected Members

    /// <summary>
    /// Keeps the linked editor and the selection in step before handlers run, so handlers see a
    /// consistent control.
    /// </summary>
    protected virtual void OnAnchorEdgeChanged(EventArgs e)
    {
      if (this.LinkedEditor != null && !this.IsDesignTime())
      {
        this.LinkedEditor.AnchorEdge = this.AnchorEdge;
      }

      // Setting SelectedItem here re-enters OnSelectedIndexChanged, which assigns the same
      // AnchorEdge again; the setter's equality check makes that a no-op.
      this.SetSelectedIndex();

      EventHandler handler;

      handler = (EventHandler)this.Events[_eventAnchorEdgeChanged];

      handler?.Invoke(this, e);
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      base.OnSelectedIndexChanged(e);

      // Index -1 means nothing is selected and there is no Tag to read, so the value is left
      // unchanged.
      if (!this.DesignMode && this.SelectedIndex != -1)
      {
        this.AnchorEdge = (AnchorEdge)((ImageComboItem)this.SelectedItem).Tag;
      }
    }

    #endregion

    /// <summary>
    /// Populates one item per enum value, skipping None, so None can never be picked from the list.
    /// </summary>
    private void Fill()
    {
      this.BeginUpdate();

      this.Items.Clear();

      foreach (var value in Enum.GetValues(typeof(AnchorEdge)))
      {
        if ((AnchorEdge)value != AnchorEdge.None)
        {
          this.Items.Add(new ImageComboItem(((AnchorEdge)value).GetEnumDescription(), null, value));
        }
      }

      this.EndUpdate();

      // The constructor assigned AnchorEdge before any items existed, so the selection is applied
      // again now that the list is filled.
      this.SetSelectedIndex();
    }

    private void SetSelectedIndex()
    {
      var item = this.FindItemByTag(this.AnchorEdge);

      if (item != null)
      {
        this.SelectedItem = item;
      }
      else
      {
        // A value with no matching item, such as None, clears the selection instead of leaving a
        // stale one.
        this.SelectedIndex = -1;
      }
    }
  }
}
