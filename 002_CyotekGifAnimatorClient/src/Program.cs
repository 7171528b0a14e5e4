/*
 * Entry point: builds creation settings, then passes them to a Windows Forms context typed on the
 * animator application, which starts it.
 */
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.GifAnimator.ApplicationServices;

namespace Cyotek.GifAnimator.Client
{
  internal static class Launcher
  {
    /// <summary>
    /// Windows Forms needs a single-threaded apartment on its UI thread.
    /// </summary>
    [System.STAThread]
    private static void Main()
    {
      WindowsFormsApplicationCreateParams createParams;

      createParams = new WindowsFormsApplicationCreateParams();
      createParams.UsePlatformDirectories = true;
      createParams.SearchPaths = new[] { "Components" };

      WindowsFormsApplicationContext<AnimatorApplication> context = new WindowsFormsApplicationContext<AnimatorApplication>();

      context.Run(createParams);
    }
  }
}
