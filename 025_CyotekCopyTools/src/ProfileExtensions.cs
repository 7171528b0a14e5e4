using System.Collections.Generic;
using System.Linq;

namespace Cyotek.CopyTools
{
  public static class ProfileExtensions
  {
    #region Constants

    /// <summary>
    /// The name of the <see cref="Profile.NextRun"/> property in change notifications.
    /// </summary>
    public const string NextRun = nameof(Profile.NextRun);

    #endregion

    #region Methods

    /// <summary>
    /// Returns profiles with the soonest next run first, ties broken by name. A profile with no
    /// next run is placed at the current time.
    /// </summary>
    public static Profile[] Sort(this IEnumerable<Profile> profiles)
    {
      return profiles.OrderBy(e => e.NextRun ?? SystemTime.Now).ThenBy(e => e.Name).ToArray();
    }

    #endregion Methods
  }
}
