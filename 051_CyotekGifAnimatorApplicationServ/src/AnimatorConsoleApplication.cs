/*
 * Console application that passes the embedded payload bytes to its base class as the public key.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class AnimatorConsoleApplication : ConsoleApplication
  {
    #region Constructors

    public AnimatorConsoleApplication(StartupMode startupMode, TypeInjector container)
      : base(startupMode, container)
    {
    }

    #endregion Constructors

    #region Properties

    protected override byte[] PublicKey
    {
      get { return EmbeddedData.Payload; }
    }

    #endregion Properties
  }
}
