/*
 * Drop-down property-grid editor for flag enums: the current value is loaded into one reused
 * checked list box, shown under the property, and read back when the drop-down closes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.Design
{
  public class FlagEnumUIEditor : UITypeEditor
  {
    #region Fields

    private readonly EnumCheckedListBox _control;

    #endregion

    #region Constructors

    public FlagEnumUIEditor()
    {
      _control = new EnumCheckedListBox {
        BorderStyle = BorderStyle.None
      };
    }

    #endregion

    #region Overridden Members

    public override object EditValue(ITypeDescriptorContext context,
                                     IServiceProvider provider,
                                     object value)
    {
      if (context != null && context.Instance != null && provider != null)
      {
        IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
        if (editorService != null)
        {
          // Converts the incoming value to the property's declared enum type before the list
          // receives it.
          Enum currentValue = (Enum)Convert.ChangeType(value, context.PropertyDescriptor.PropertyType);

          this._control.EnumValue = currentValue;

          // Blocks until the drop-down closes, so the next line returns the user's final choice.
          editorService.DropDownControl(this._control);
          return this._control.EnumValue;
        }
      }

      // Missing context, instance, provider or editor service yields null instead of the original
      // value.
      return null;
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    #endregion
  }
}
