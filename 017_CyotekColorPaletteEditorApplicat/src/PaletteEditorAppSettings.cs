using System.Drawing;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  /// <summary>
  /// Class used to track the application configuration.
  /// </summary>
  /// <seealso cref="Cyotek.ApplicationServices.AppSettings" />
  /// <seealso cref="Cyotek.ColorPaletteEditor.IPaletteEditorSettings" />
  public class PaletteEditorAppSettings : AppSettings, IPaletteEditorSettings
  {
    #region Constants

    /// <summary>
    /// The default lightness increment, in percentage
    /// </summary>
    public const int DefaultLightnessIncrement = 5;

    /// <summary>
    /// The default saturation increment, in percentage
    /// </summary>
    public const int DefaultSaturationIncrement = 5;

    #endregion

    #region Fields

    /// <summary>
    /// The default tool tip format
    /// </summary>
    public static readonly string DefaultToolTipFormat = "Name: {0}\r\nRGB:{1}\r\nHex:{2}\r\nOrdinal:{3}";

    /// <summary>
    /// The default copy color formats
    /// </summary>
    public static readonly string[] DefaultCopyColorFormats = { "|[hex]", "|[name]", "|[rgb]", "|[us]", "# [name]|[rgb]|[hex]|[argb]|[aarrggbb]" };

    #endregion

    #region Properties

    /// <summary>
    /// Setting keys carry an "ApplicationServices." prefix, except EnableAlphaEditing; renaming a
    /// key drops any value already stored under it.
    /// </summary>
    public bool AutomaticCopy
    {
      get => this.GetSetting("ApplicationServices.AutomaticCopy", false);
      set => this.SaveSetting("ApplicationServices.AutomaticCopy", value);
    }

    /// <summary>
    /// Gets or sets the color copy format.
    /// </summary>
    /// <value>
    /// The default color copy format.
    /// </value>
    public string[] CopyColorFormats
    {
      // The default is the shared static array, so changing its elements changes the default for
      // every caller.
      get => this.GetSetting("ApplicationServices.CopyColorFormats", PaletteEditorAppSettings.DefaultCopyColorFormats);
      set => this.SaveSetting("ApplicationServices.CopyColorFormats", value);
    }

    public bool EnableAlphaEditing
    {
      get => this.GetSetting("EnableAlphaEditing", false);
      set => this.SaveSetting("EnableAlphaEditing", value);
    }

    /// <summary>
    /// The defaults are written here as literals: 8 columns, 16 pixel swatches and a 99 step undo
    /// limit.
    /// </summary>
    public int GridColumns
    {
      get => this.GetSetting("ApplicationServices.GridColumns", 8);
      set => this.SaveSetting("ApplicationServices.GridColumns", value);
    }

    public GridMode GridMode
    {
      // Read with GetEnum but stored with SaveSetting; both sides have to agree on how the enum is
      // written.
      get => this.GetEnum("ApplicationServices.GridMode", GridMode.Dynamic);
      set => this.SaveSetting("ApplicationServices.GridMode", value);
    }

    /// <summary>
    /// Gets or sets the lightness increment, in percentage.
    /// </summary>
    /// <value>
    /// The lightness increment.
    /// </value>
    public int LightnessIncrement
    {
      // This repeats DefaultLightnessIncrement as a literal 5, so changing one does not change the
      // other.
      get => this.GetSetting("ApplicationServices.LightnessIncrement", 5);
      set => this.SaveSetting("ApplicationServices.LightnessIncrement", value);
    }

    /// <summary>
    /// Gets or sets the saturation increment, in percentage.
    /// </summary>
    /// <value>
    /// The saturation increment.
    /// </value>
    public int SaturationIncrement
    {
      // This repeats DefaultSaturationIncrement as a literal 5 in the same way.
      get => this.GetSetting("ApplicationServices.SaturationIncrement", 5);
      set => this.SaveSetting("ApplicationServices.SaturationIncrement", value);
    }

    public int SwatchHeight
    {
      get => this.GetSetting("ApplicationServices.SwatchHeight", 16);
      set => this.SaveSetting("ApplicationServices.SwatchHeight", value);
    }

    public int SwatchWidth
    {
      get => this.GetSetting("ApplicationServices.SwatchWidth", 16);
      set => this.SaveSetting("ApplicationServices.SwatchWidth", value);
    }

    /// <summary>
    /// Gets or sets the tool tip format.
    /// </summary>
    /// <value>
    /// The tool tip format.
    /// </value>
    public string ToolTipFormat
    {
      get => this.GetSetting("ApplicationServices.ToolTipFormat", PaletteEditorAppSettings.DefaultToolTipFormat);
      set => this.SaveSetting("ApplicationServices.ToolTipFormat", value);
    }

    System.Drawing.Font IPaletteEditorSettings.FixedFont
    {
      // Explicit interface member that forwards to the FixedFont inherited from AppSettings.
      get => this.FixedFont;
      set => this.FixedFont = value;
    }

    public bool UndoEnabled
    {
      get => this.GetSetting("ApplicationServices.UndoEnabled", true);
      set => this.SaveSetting("ApplicationServices.UndoEnabled", value);
    }

    public int UndoStepsLimit
    {
      get => this.GetSetting("ApplicationServices.UndoStepsLimit", 99);
      set => this.SaveSetting("ApplicationServices.UndoStepsLimit", value);
    }

    #endregion
  }
}
