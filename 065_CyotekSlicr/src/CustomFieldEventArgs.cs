/*
 * Event data carrying one CustomField. Its setter is protected, so outside code supplies the field
 * only through the public constructor, while subclasses may use the parameterless one.
 */
using System;

namespace Cyotek.Slicr
{
  public class CustomFieldEventArgs : EventArgs
  {
    #region Fields

    private CustomField _customField;

    #endregion

    #region Constructors

    public CustomFieldEventArgs(CustomField customField)
      : this()
    {
      this.CustomField = customField;
    }

    protected CustomFieldEventArgs() { }
    #endregion

    #region Properties

    public CustomField CustomField
    {
      get
      {
        return _customField;
      }
      protected set
      {
        _customField = value;
      }
    }

    #endregion
  }
}
