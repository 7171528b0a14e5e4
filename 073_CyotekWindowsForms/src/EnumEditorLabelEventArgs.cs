/*
 * Carries one enum value to AddingItem handlers. A handler can set Label to choose the item's
 * text, or set Cancel to leave the value out of the list.
 */
using System.ComponentModel;

namespace Cyotek.Windows.Forms
{
  public sealed class EnumEditorLabelEventArgs : CancelEventArgs
  {
    #region Fields

    private string _label;

    private readonly object _value;

    #endregion Fields

    #region Constructors

    public EnumEditorLabelEventArgs(object value)
    {
      _value = value;
    }

    #endregion Constructors

    #region Properties

    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        _label = value;
      }
    }

    public object Value
    {
      get
      {
        return _value;
      }
    }

    #endregion Properties
  }
}
