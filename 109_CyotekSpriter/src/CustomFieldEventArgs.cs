/*
 * Event data carrying one CustomField from the public constructor; derived classes may create it
 * empty and set the field later through the protected setter.
 */
using System;

namespace Cyotek.Spriter
{
  public class CustomFieldEventArgs : EventArgs
  {
    #region Instance Fields

    private CustomField _customField;

    #endregion

    #region Constructors

    public CustomFieldEventArgs(CustomField customField)
      : this()
    {
      _customField = customField;
    }

    protected CustomFieldEventArgs()
    {
    }

    #endregion

    #region Properties

    public CustomField CustomField
    {
      get { return _customField; }
      protected set { _customField = value; }
    }

    #endregion
  }
}
