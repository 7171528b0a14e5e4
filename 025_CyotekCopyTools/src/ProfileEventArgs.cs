/*
 * Base event data naming the profile an event concerns. The protected constructor and setter let
 * derived arguments, such as the availability change, assign the profile themselves.
 */
using System;

namespace Cyotek.CopyTools
{
  public class ProfileEventArgs : EventArgs
  {
    #region Instance Fields

    private Profile _profile;

    #endregion Instance Fields

    #region Constructors

    public ProfileEventArgs(Profile profile)
      : this()
    {
      this.Profile = profile;
    }

    protected ProfileEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    public Profile Profile
    {
      get { return _profile; }
      protected set { _profile = value; }
    }

    #endregion Properties
  }
}
