/*
 * A property change notice raised by the group collection. It carries the changed property's name,
 * held by the base class, together with the group it belongs to, exposed as Group.
 */
using System.ComponentModel;

namespace Cyotek.CopyTools
{
  public class ProfileGroupPropertyChangedEventArgs : PropertyChangedEventArgs
  {
    #region Instance Fields

    private ProfileGroup _profileGroup;

    #endregion Instance Fields

    #region Constructors

    public ProfileGroupPropertyChangedEventArgs(ProfileGroup profileGroup, string propertyName)
      : base(propertyName)
    {
      this.Group = profileGroup;
    }

    #endregion Constructors

    #region Properties

    public ProfileGroup Group
    {
      get { return _profileGroup; }
      protected set { _profileGroup = value; }
    }

    #endregion Properties
  }
}
