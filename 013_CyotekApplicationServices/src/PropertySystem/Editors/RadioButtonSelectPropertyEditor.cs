/*
 * Shows a select property as a group box of radio buttons, one per item. Assigning Property
 * captions the box with the property's Text and lays the buttons out top to bottom, tagging each
 * with its item value and subscribing to CheckedChanged. It then sizes the box to the stack,
 * applies the dependency state, and checks the button whose tag equals the current value. A
 * CheckedChanged event writes the sender's tag back into the property. Dispose detaches those
 * handlers from the child radio buttons. The host is asked for full width and no label, since the
 * caption comes from the property itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.PropertySystem;
using GroupBox = Cyotek.Windows.Forms.GroupBox;
using RadioButton = Cyotek.Windows.Forms.RadioButton;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class RadioButtonSelectPropertyEditor<T> : GroupBox, IPropertyEditor
  {
    #region Fields

    private SelectProperty<T> _property;

    private IPropertyEditorHost _host;

    #endregion Fields

    #region Constructors

    public RadioButtonSelectPropertyEditor()
    {
    }
    #endregion Constructors

    #region Protected Instance Properties

    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }
    #endregion Protected Instance Properties

    #region Protected Instance Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Detaches the handler from each child radio button that the Property setter subscribed.
        foreach (Control control in this.Controls)
        {
          RadioButton radioButton = control as RadioButton;

          if (radioButton != null)
          {
            radioButton.CheckedChanged -= this.RadioButtonCheckedChangedHandler;
          }
        }
      }

      base.Dispose(disposing);
    }

    protected virtual bool IsValid()
    {
      return true;
    }

    protected virtual void OnDependencyChanged()
    {
      if (this.Property.DependsOn != null)
      {
        bool enabled = true;

        if (this.Property.DependsOn is BooleanProperty)
        {
          enabled = ((BooleanProperty)this.Property.DependsOn).Value;
        }

        this.Enabled = enabled;
      }
      else
      {
        this.Enabled = true;
      }
    }

    #endregion Protected Instance Methods

    #region Private Instance Methods

    private void RadioButtonCheckedChangedHandler(object sender, EventArgs e)
    {
      // Runs on every CheckedChanged from a child button and stores that button's tag. The tag
      // holds the item's value as T.
      _property.Value = (T)((Control)sender).Tag;
    }

    #endregion Private Instance Methods

    #region Interface IPropertyEditor

    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    public virtual IProperty Property
    {
      get { return _property; }
      set
      {
        // A null assignment is ignored and keeps the current property and buttons.
        if (value != null)
        {
          SelectProperty<T> property;
          Rectangle bounds;
          int left;
          int top;
          int tabIndex;

          property = value as SelectProperty<T>;

          // Anything other than a SelectProperty<T> of this same T is rejected with
          // ArgumentException.
          if (property == null)
          {
            throw new ArgumentException("Property is not a select property.", "value");
          }

          _property = property;

          this.Text = _property.Text;

          // With no caption, the borders are hidden as well.
          if (string.IsNullOrEmpty(this.Text))
          {
            this.ShowBorders = false;
          }

          // Layout starts at the top-left of the area reported by DisplayRectangle.
          bounds = this.DisplayRectangle;
          left = bounds.Left;
          top = bounds.Top;
          tabIndex = 0;

          foreach (SelectPropertyItem<T> item in _property.Items)
          {
            RadioButton radioButton;

            radioButton = new RadioButton
            {
              Text = item.DisplayText,
              Tag = item.Value,
              Left = left,
              Top = top
            };
            // Height is the measured text height plus 5 pixels; for example, a 15-pixel text
            // height gives 20.
            radioButton.Height = TextRenderer.MeasureText(item.DisplayText, this.Font).Height + 5;
            radioButton.AutoSize = true;
            // Tab order follows item order, starting at 0.
            radioButton.TabIndex = tabIndex++;
            radioButton.TabStop = true;

            radioButton.CheckedChanged += this.RadioButtonCheckedChangedHandler;

            this.Controls.Add(radioButton);

            // The next button goes below this one plus its vertical margin; for example, height 20
            // with margins of 3 and 3 moves top on by 26.
            top += radioButton.Height + radioButton.Margin.Vertical;
          }

          // Box height is the bottom of the stack plus 10 pixels.
          this.Height = top + 10;

          this.OnDependencyChanged();

          // Matching uses IEquatable<T> when the current value implements it, and object.Equals
          // otherwise. Setting Checked raises CheckedChanged, so the matching button writes its
          // tag back into the property.
          if (value.Value != null)
          {
            T current;
            IEquatable<T> equatable;

            current = (T)value.Value;
            equatable = current as IEquatable<T>;

            foreach (Control control in this.Controls)
            {
              RadioButton radioButton = control as RadioButton;

              if (radioButton != null)
              {
                T itemValue = (T)radioButton.Tag;

                radioButton.Checked = equatable != null ? equatable.Equals(itemValue) : Equals(current, itemValue);
              }
            }
          }
        }
      }
    }

    AutoSizeStrategy IPropertyEditor.AutoSize
    {
      get { return AutoSizeStrategy.FillWidth; }
    }

    PropertyEditorFlags IPropertyEditor.Flags
    {
      get { return PropertyEditorFlags.NoLabel; }
    }

    bool IPropertyEditor.IsValid
    {
      get { return this.IsValid(); }
    }

    #endregion Interface IPropertyEditor
  }
}
