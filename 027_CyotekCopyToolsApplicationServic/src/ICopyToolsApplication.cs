// The CopyTools application contract (missing from the parts): the members MainForm (001) implements and the
// commands (028), editors (029) and add-ins (033) call.
using System;

namespace Cyotek.CopyTools.ApplicationServices
{
  /// <summary>
  /// Extends IApplication with the profile set, the current group and profile selection and the
  /// runner, plus a change event for each of these.
  /// </summary>
  public interface ICopyToolsApplication : Cyotek.ApplicationServices.IApplication
  {
    #region Events

    event EventHandler IsBusyChanged;

    event EventHandler IsSuspendedChanged;

    /// <summary>
    /// Raised after a profile has run; the e-mail add-in handles it and reads the profile's name
    /// and error state to decide whether to send a notice.
    /// </summary>
    event EventHandler<ProfileEventArgs> ProfileRun;

    event EventHandler QueueChanged;

    event EventHandler SelectedProfileGroupChanged;

    event EventHandler SelectedProfilesChanged;

    #endregion

    #region Properties

    bool IsBusy { get; }

    ProfileScheduler ProfilerRunner { get; set; }

    ProfileSet ProfileSet { get; set; }

    ProfileGroup SelectedProfileGroup { get; set; }

    SelectedProfileCollection SelectedProfiles { get; set; }

    /// <summary>
    /// Hides the base Settings with the application-specific type, so callers of this interface get
    /// CopyToolsAppSettings without a cast.
    /// </summary>
    new CopyToolsAppSettings Settings { get; }

    #endregion

    #region Methods

    Profile CreateProfile();

    Profile DuplicateProfile(Profile profile);

    bool EditProfile(Profile profile);

    void PreviewProfile(Profile profile);

    void ViewLog();

    void ViewLog(string fileName);

    #endregion
  }
}
