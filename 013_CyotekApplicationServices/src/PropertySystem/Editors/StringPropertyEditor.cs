/*
 * A text box editor that binds an IProperty holding a string. Assigning Property sets the enabled
 * state from the property's dependency and copies the value into Text. Each later text change
 * writes Text back to the property. The editor reports auto sizing in both directions to its host.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class StringPropertyEditor : TextBox, IPropertyEditor
  {
    #region Fields

    private IProperty _property;
    private IPropertyEditorHost _host;

    #endregion

    #region Protected Properties

    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }

    #endregion

    #region Protected Methods

    protected virtual bool IsValid()
    {
      return true;
    }

    protected virtual void OnDependencyChanged()
    {
      // Enabled only with no dependency, or with a BooleanProperty dependency whose Value is true.
      this.Enabled = this.Property.DependsOn == null || (this.Property.DependsOn is BooleanProperty && ((BooleanProperty) this.Property.DependsOn).Value);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // String != compares by value, so the Text assignment in the Property setter finds the texts
      // equal and writes nothing back.
      if ((string) this.Property.Value != this.Text)
      {
        this.Property.Value = this.Text;
      }
    }

    #endregion

    #region IPropertyEditor Interface

    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    #endregion

    #region IPropertyEditor Properties

    public virtual IProperty Property
    {
      get { return _property; }
      set
      {
        _property = value;

        this.OnDependencyChanged();

        // A null value leaves the current Text unchanged.
        if (value.Value != null)
        {
          this.Text = (string) value.Value;
        }
      }
    }

    #endregion

    #region IPropertyEditor Properties

    AutoSizeStrategy IPropertyEditor.AutoSize
    {
      // The flags are combined so that both height and width are sized automatically.
      get { return AutoSizeStrategy.Height | AutoSizeStrategy.Width; }
    }

    PropertyEditorFlags IPropertyEditor.Flags
    {
      get { return PropertyEditorFlags.None; }
    }

    bool IPropertyEditor.IsValid
    {
      get { return this.IsValid(); }
    }

    #endregion
  }
}
