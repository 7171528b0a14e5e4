/*
 * Shows a LabelProperty as a read-only wrapping label. Assigning Property copies its text, border,
 * padding and any set colours onto the control, and dependency changes are ignored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class LabelPropertyEditor : WrapLabel, IPropertyEditor
  {
    #region Fields

    private LabelProperty _property;

    private IPropertyEditorHost _host;

    #endregion

    #region Constructors

    public LabelPropertyEditor()
    {
      // Leaves three pixels of space below the label.
      this.Margin = new Padding(0, 0, 0, 3);
    }
    #endregion

    #region Properties

    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }

    #endregion

    #region Methods

    protected virtual bool IsValid()
    {
      return true;
    }

    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;
    }

    void IPropertyEditor.DependencyChanged()
    {
    }

    #endregion

    #region IPropertyEditor Interface

    AutoSizeStrategy IPropertyEditor.AutoSize => AutoSizeStrategy.Height;

    PropertyEditorFlags IPropertyEditor.Flags => PropertyEditorFlags.IsReadOnly;

    bool IPropertyEditor.IsValid => this.IsValid();

    IProperty IPropertyEditor.Property 
    {
      get { return _property; }
      set 
      { 
        // This is a direct cast: a property of another type throws InvalidCastException, while
        // null is stored and skips the copying below.
        _property = (LabelProperty)value;

        if (value != null)
        {
          this.Text = _property.Text;

          this.BorderStyle = _property.BorderStyle;

          this.Padding = _property.Padding;

          // Colours left at default(Color), which is Color.Empty, are skipped so the label keeps
          // its current colour instead of becoming empty.
          if (_property.BackColor != default(Color))
          {
            this.BackColor = _property.BackColor;
          }

          if (_property.ForeColor != default(Color))
          {
            this.ForeColor = _property.ForeColor;
          }
        }
      }
    }
    #endregion
  }
}
