// Stand-in for Cyotek.Media.Audio.Common's AudioResourcePlayer, written from its callers (072's export and
// error dialogs): the success and failure sounds are the system's own.
using System.Media;

namespace Cyotek.Media.Audio.Common
{
  public static class AudioResourcePlayer
  {
    #region Static Methods

    public static void PlayFailed()
    {
      SystemSounds.Hand.Play();
    }

    public static void PlaySuccess()
    {
      SystemSounds.Asterisk.Play();
    }

    #endregion
  }
}
