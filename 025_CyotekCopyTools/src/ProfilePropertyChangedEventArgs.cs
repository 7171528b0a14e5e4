/*
 * A property change notice raised by the profile collection. It carries both the name of the
 * changed property and the profile it changed on, so one handler can serve every profile.
 */
using System.ComponentModel;

namespace Cyotek.CopyTools
{
  public class ProfilePropertyChangedEventArgs : PropertyChangedEventArgs
  {
    #region Instance Fields

    private Profile _profile;

    #endregion Instance Fields

    #region Constructors

    public ProfilePropertyChangedEventArgs(Profile profile, string propertyName)
      : base(propertyName)
    {
      this.Profile = profile;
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
