// Names and texts the 069 files read that no file of the part defines; the images are blank placeholders.
using System.Drawing;

namespace Cyotek.Spriter.Addin.OptiPNG
{
  internal static class Strings
  {
    public const string AdditionalArgumentsSettingName = "AdditionalArguments";

    public const string OptimizationLevelSettingName = "OptimizationLevel";

    // the export handler reads "Optimize" literally, so the view must write the same name
    public const string OptimizeSettingName = "Optimize";

    // the name of the path setting on the add-in's settings page
    public const string PathSettingName = "OptiPNGPath";

    public const string SettingsName = "OptiPNG";
  }

  internal static class Resources
  {
    public const string OpenOptimizeViewCommand_Text = "&Optimize";
  }
}

namespace Cyotek.Spriter.Addin.OptiPNG.Properties
{
  internal static class Resources
  {
    internal static Bitmap Gear => new Bitmap(16, 16);

    internal static Bitmap OptiPngLarge => new Bitmap(32, 32);
  }
}
