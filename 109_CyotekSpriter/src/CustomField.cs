/*
 * Holds a custom field's id, name, type and parent collection. Setting Name or Type to a different
 * value calls NotifyFieldChange on the parent, if there is one, with that property's name; setting
 * the same value does nothing. Id and Parent can only be set within the assembly and send no
 * notification.
 */
using System;

namespace Cyotek.Spriter
{
  /// <summary>
  /// Implements a class holding specific information about a custom field
  /// </summary>
  public class CustomField
  {
    #region Instance Fields

    private Sid _id;

    private string _name;

    private CustomFieldCollection _parent;

    private CustomFieldType _type;

    #endregion

    #region Properties

    public Sid Id
    {
      get
      {
        return _id;
      }
      internal set
      {
        _id = value;
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // string.Equals compares ordinally, so a change of letter case alone counts as a change
        // and notifies the parent.
        if(!string.Equals(_name, value))
        {
          _name = value;

          this.Parent?.NotifyFieldChange(this, "Name");
        }
      }
    }

    /// <summary>
    /// Gets the parent collection the custom field belongs to
    /// </summary>
    public CustomFieldCollection Parent
    {
      get
      {
        return _parent;
      }
      internal set
      {
        _parent = value;
      }
    }

    public CustomFieldType Type
    {
      get
      {
        return _type;
      }
      set
      {
        if(_type != value)
        {
          _type = value;

          this.Parent?.NotifyFieldChange(this, "Type");
        }
      }
    }

    #endregion
  }
}
