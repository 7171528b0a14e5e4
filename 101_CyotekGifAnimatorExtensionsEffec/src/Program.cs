/*
 * Sets up native library lookup, then passes an assembly-qualified type name to a runner that also
 * searches two extra folders.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder.Client
{
    internal static class ApplicationBootstrap
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Runs before the runner starts.
            ApplicationEnvironment.InstallNativeSearchDirectory();

            SimpleApplicationRunner runner;
            string args;

            // The builder window of the effect builder package (087), found in Extensions.
            args = "Cyotek.GifAnimator.Extensions.EffectBuilder.EffectBuilderDialog, Cyotek.GifAnimator.Extensions.EffectBuilder";

            runner = new SimpleApplicationRunner();
            // These folders are added before Run so they are in place when it gets the type name.
            runner.ResolvePaths.Add("IFXBUILD");
            runner.ResolvePaths.Add("Extensions");
            runner.Run(args);
        }
    }
}
