/*
 * Event data for an exception, inherited from CopyToolsExceptionEventArgs, plus the profile
 * involved when there is one. The single-argument constructor leaves Profile null, so handlers
 * must allow for errors not tied to any profile.
 */
using System;

namespace Cyotek.CopyTools
{
  public class ProfileExceptionEventArgs : CopyToolsExceptionEventArgs
  {
    #region Instance Fields

    private Profile _profile;

    #endregion Instance Fields

    #region Constructors

    public ProfileExceptionEventArgs(Exception exception)
      : this(exception, null)
    {
    }

    public ProfileExceptionEventArgs(Exception exception, Profile profile)
      : base(exception)
    {
      this.Profile = profile;
    }

    protected ProfileExceptionEventArgs()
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
