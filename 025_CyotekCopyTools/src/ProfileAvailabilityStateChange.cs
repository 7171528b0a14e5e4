/*
 * Event data that pairs a profile, kept by the base ProfileEventArgs, with a read-only flag for
 * its availability state, fixed when the object is constructed.
 */
namespace Cyotek.CopyTools
{
  public class ProfileAvailabilityStateChange : ProfileEventArgs
  {
    #region Instance Fields

    private readonly bool _state;

    #endregion Instance Fields

    #region Constructors

    public ProfileAvailabilityStateChange(Profile profile, bool state)
      : base(profile)
    {
      _state = state;
    }

    protected ProfileAvailabilityStateChange()
    {
    }

    #endregion Constructors

    #region Properties

    public bool State
    {
      get { return _state; }
    }

    #endregion Properties
  }
}
