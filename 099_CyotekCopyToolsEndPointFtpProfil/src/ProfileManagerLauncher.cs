/*
 * Starts the FTP profile manager as a desktop app. It attaches exception reporting, lets
 * assemblies load from a Plugins folder and stores settings in the registry, then runs the dialog
 * until it closes.
 */
using System;


using System.Windows.Forms;



using Cyotek.ExceptionHandler;

using Cyotek.Net.Ftp.Profiles.Ui;



namespace Cyotek.CopyTools.EndPoint.Ftp.ProfileManager

{
  internal static class ProfileManagerLauncher

  {
    #region Methods

    [STAThread]

    private static void Main()

    {

      ExceptionManager.Attach();



      Application.EnableVisualStyles();

      // This has to run before any window is created, so it comes ahead of the dialog's creation.
      Application.SetCompatibleTextRenderingDefault(false);



      PluginManager.InitializeAssemblyResolver();

      PluginManager.AddAssemblyPath("Plugins");



      SettingsKey.DefaultSettings = new RegistrySettingsKey();



      Application.Run(ProfileManagerDialogFactory.CreateDialog());

    }



    #endregion

  }

}
