/*
 * Cancellable event data carrying a profile: handlers can set the inherited Cancel flag to veto an
 * operation on that profile. The profile is set at construction, and only derived types may
 * replace it.
 */
using System.ComponentModel;

namespace Cyotek.CopyTools
{
  public class ProfileCancelEventArgs : CancelEventArgs
  {
    #region Instance Fields

    private Profile _profile;

    #endregion Instance Fields

    #region Constructors

    public ProfileCancelEventArgs(Profile profile)
      : this()
    {
      this.Profile = profile;
    }

    protected ProfileCancelEventArgs()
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
