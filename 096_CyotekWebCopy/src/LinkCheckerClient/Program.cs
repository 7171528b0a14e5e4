/*
 * Starts the link checker: installs registry-backed default settings, initializes application
 * services for multiple instances, runs the main form, and saves the session once that form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.WebCopy.LinkCheckerClient
{
  static class Program
  {
    #region Methods

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      SettingsKey.DefaultSettings = new RegistrySettingsKey();

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Cyotek.ApplicationServices.Windows.Forms.ServicesApplication.Initialize(Cyotek.ApplicationServices.StartupMode.MultiInstance, new Cyotek.ApplicationServices.AppSettings());
      Application.Run(new LinkCheckerClientForm());
      Session.Save();
    }

    #endregion Methods
  }
}
