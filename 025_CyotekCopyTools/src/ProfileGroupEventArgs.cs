/*
 * Event data naming the profile group an event concerns. Derived types can build it empty through
 * the protected constructor and assign the group later through the protected setter.
 */
using System;

namespace Cyotek.CopyTools
{
  public class ProfileGroupEventArgs : EventArgs
  {
    #region Instance Fields

    private ProfileGroup _profileGroup;

    #endregion Instance Fields

    #region Constructors

    public ProfileGroupEventArgs(ProfileGroup profileGroup)
      : this()
    {
      this.ProfileGroup = profileGroup;
    }

    protected ProfileGroupEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    public ProfileGroup ProfileGroup
    {
      get { return _profileGroup; }
      protected set { _profileGroup = value; }
    }

    #endregion Properties
  }
}
