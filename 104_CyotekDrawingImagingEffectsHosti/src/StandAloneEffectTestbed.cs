/*
 * Runs one effect in its own configuration dialog as a standalone application. It applies
 * application-wide setup, then shows the dialog centred with a bundled preview image and icon. It
 * returns the configuration token only when the user accepts.
 */
using System.Windows.Forms;
using Cyotek.ExceptionHandler;

namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  public static class StandAloneEffectTestbed
  {
    #region Methods

    /// <summary>
    /// Creates the effect with its parameterless constructor and hands it to the other overload.
    /// </summary>
    public static EffectConfigToken Run<T>()
      where T : Effect, new()
    {
      return Run(new T());
    }

    public static EffectConfigToken Run(Effect effect)
    {
      ApplicationEnvironment.InstallNativeSearchDirectory();

      // These application-wide settings are applied before the dialog is created.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      ExceptionManager.Attach();

      using (EffectConfigurationDialog effectConfigurationDialog = new EffectConfigurationDialog())
      {
        effectConfigurationDialog.Effect = effect;
        effectConfigurationDialog.ShowIcon = true;
        effectConfigurationDialog.ShowInTaskbar = true;
        effectConfigurationDialog.StartPosition = FormStartPosition.CenterScreen;
        effectConfigurationDialog.PreviewImage = ResourceHelpers.PreviewImage;
        effectConfigurationDialog.Icon = ResourceHelpers.Icon;

        // The token is read before the using block disposes the dialog; any result other than OK
        // gives null.
        return effectConfigurationDialog.ShowDialog() == DialogResult.OK ? effectConfigurationDialog.EffectToken : null;
      }
    }

    #endregion
  }
}
