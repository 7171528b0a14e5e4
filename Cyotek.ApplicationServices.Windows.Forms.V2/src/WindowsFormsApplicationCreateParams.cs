using System;
using System.Collections.Generic;
using System.Reflection;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// What <see cref="WindowsFormsApplicationContext{TApplication}"/> needs to start an application.
  /// </summary>
  public class WindowsFormsApplicationCreateParams
  {
    #region Constructors

    public WindowsFormsApplicationCreateParams()
    {
      this.StartupMode = StartupMode.Standard;
      // The program's own command line, which a second copy forwards to the first.
      this.Arguments = CommandLineTokenizer.DefaultArguments;
      this.DefaultPackages = new List<Assembly>();
      // Package folders (Addons, Plugins, Extensions) are scanned unless a host turns this off.
      this.SupportsPackages = true;
    }

    #endregion

    #region Properties

    public string[] Arguments { get; set; }

    public IList<Assembly> DefaultPackages { get; set; }

    public string[] SearchPaths { get; set; }

    public StartupMode StartupMode { get; set; }

    public bool SupportsPackages { get; set; }

    public TypeInjector TypeInjector { get; set; }

    public bool UsePlatformDirectories { get; set; }

    #endregion
  }
}
