/*
 * Stores the animator's user preferences in the SettingsKey store given to the constructor, with
 * one typed property per preference and no fields of its own. Each getter reads its key through an
 * inherited typed reader such as GetString, GetBoolean, GetColor or GetEnum, and passes a
 * fallback. That fallback is the matching public Default constant, except for LastUsedImagePath.
 * Each setter writes the value back through SaveSetting under the same key string. The getter and
 * setter of a property must therefore use identical keys, or a saved value would never be read
 * back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.IO;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class AnimatorApplicationSettings : WindowsFormsApplicationSettings, IGifAnimatorSettings
  {
    #region Constants

    /// <summary>
    /// The quotes around %1 keep whatever replaces it as one argument even when it contains spaces,
    /// and %windir% is stored as plain text rather than expanded here.
    /// </summary>
    public const string DefaultEditFrameCommandLine = @"%windir%\System32\mspaint.exe ""%1""";

    public const DocumentShellMode DefaultEditFrameMode = DocumentShellMode.Internal;

    public const string DefaultEditPaletteCommandLine = "";
    public const ColorPaletteFormat DefaultEditPaletteFormat = ColorPaletteFormat.Act;
    public const PaletteEditorShellMode DefaultEditPaletteMode = PaletteEditorShellMode.Internal;
    public const string DefaultGridScheme = "Light Gray";
    public const string DefaultGridSize = "Small";
    public const bool DefaultHorizontalSplit = true;
    /// <summary>
    /// The options manager offers this same value, 20, as the default for its ImageReelPreviewSize
    /// property.
    /// </summary>
    public const int DefaultImageReelPreviewSize = 20;
    public const InterpolationMode DefaultInterpolationMode = InterpolationMode.Default;
    /// <summary>
    /// These two colours are static readonly rather than const because C# allows const only for
    /// primitive types, strings and enums, and Color is a struct.
    /// </summary>
    public static readonly Color DefaultCurrentSelectionColor = Color.Crimson;
    public static readonly Color DefaultSelectionColor = Color.CornflowerBlue;
    public const bool DefaultScaleThumbnails = true;
    public const bool DefaultShowFinalFrames = false;
    public const bool DefaultShowFrameLabels = true;
    public const bool DefaultShowPixelGrid = true;
    public const bool DefaultShowStatusIndicators = true;
    public const bool DefaultShowTransparency = true;

    #endregion Constants

    #region Constructors

    /// <summary>
    /// The store goes straight to the base class, and every property below reads and writes through
    /// the inherited members.
    /// </summary>
    public AnimatorApplicationSettings(SettingsKey store)
      : base(store)
    {
    }

    #endregion Constructors

    #region Properties

    public string LastUsedImagePath
    {
      // The fallback is the current user's Personal (documents) folder, worked out on each read
      // because it depends on the user.
      get { return this.GetString("LastUsedImagePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
      set { this.SaveSetting("LastUsedImagePath", value); }
    }

    /// <summary>
    /// Kept separately from SelectionColor so the current item can stand out: the fallback here is
    /// Crimson, and SelectionColor falls back to CornflowerBlue.
    /// </summary>
    public Color CurrentSelectionColor
    {
      get { return this.GetColor("CurrentSelectionColor", DefaultCurrentSelectionColor); }
      set { this.SaveSetting("CurrentSelectionColor", value); }
    }

    public string EditFrameCommandLine
    {
      get { return this.GetString("EditFrameCommandLine", AnimatorApplicationSettings.DefaultEditFrameCommandLine); }
      set { this.SaveSetting("EditFrameCommandLine", value); }
    }

    public DocumentShellMode EditFrameMode
    {
      get { return this.GetEnum<DocumentShellMode>("EditFrameMode", AnimatorApplicationSettings.DefaultEditFrameMode); }
      set { this.SaveSetting("EditFrameMode", value); }
    }

    public string EditPaletteCommandLine
    {
      get { return this.GetString("EditPaletteCommandLine", AnimatorApplicationSettings.DefaultEditPaletteCommandLine); }
      set { this.SaveSetting("EditPaletteCommandLine", value); }
    }

    public ColorPaletteFormat EditPaletteFormat
    {
      get { return this.GetEnum("EditPaletteFormat", AnimatorApplicationSettings.DefaultEditPaletteFormat); }
      set { this.SaveSetting("EditPaletteFormat", value); }
    }

    public PaletteEditorShellMode EditPaletteMode
    {
      get { return this.GetEnum("EditPaletteMode", AnimatorApplicationSettings.DefaultEditPaletteMode); }
      set { this.SaveSetting("EditPaletteMode", value); }
    }

    public string GridScheme
    {
      get { return this.GetString("GridScheme", AnimatorApplicationSettings.DefaultGridScheme); }
      set { this.SaveSetting("GridScheme", value); }
    }

    public string GridSize
    {
      get { return this.GetString("GridSize", AnimatorApplicationSettings.DefaultGridSize); }
      set { this.SaveSetting("GridSize", value); }
    }

    public bool HorizontalSplit
    {
      get { return this.GetBoolean("HorizontalSplit", AnimatorApplicationSettings.DefaultHorizontalSplit); }
      set { this.SaveSetting("HorizontalSplit", value); }
    }

    public int ImageReelPreviewSize
    {
      // The setter stores any int. The 10 and 100 passed by the options page apply only to that
      // page's own property.
      get { return this.GetInt32("ImageReelPreviewSize", AnimatorApplicationSettings.DefaultImageReelPreviewSize); }
      set { this.SaveSetting("ImageReelPreviewSize", value); }
    }

    public InterpolationMode InterpolationMode
    {
      // The setter stores any member of the enum, including InterpolationMode.Invalid. Only the
      // options page's validator rejects that member, for its own property.
      get { return this.GetEnum("InterpolationMode", AnimatorApplicationSettings.DefaultInterpolationMode); }
      set { this.SaveSetting("InterpolationMode", value); }
    }

    public bool ScaleThumbnails
    {
      get { return this.GetBoolean("ScaleThumbnails", AnimatorApplicationSettings.DefaultScaleThumbnails); }
      set { this.SaveSetting("ScaleThumbnails", value); }
    }

    public Color SelectionColor
    {
      get { return this.GetColor("SelectionColor", AnimatorApplicationSettings.DefaultSelectionColor); }
      set { this.SaveSetting("SelectionColor", value); }
    }

    public bool ShowFinalFrames
    {
      get { return this.GetBoolean("ShowFinalFrames", AnimatorApplicationSettings.DefaultShowFinalFrames); }
      set { this.SaveSetting("ShowFinalFrames", value); }
    }

    public bool ShowFrameLabels
    {
      get { return this.GetBoolean("ShowFrameLabels", AnimatorApplicationSettings.DefaultShowFrameLabels); }
      set { this.SaveSetting("ShowFrameLabels", value); }
    }

    public bool ShowPixelGrid
    {
      get { return this.GetBoolean("ShowPixelGrid", AnimatorApplicationSettings.DefaultShowPixelGrid); }
      set { this.SaveSetting("ShowPixelGrid", value); }
    }

    public bool ShowStatusIndicators
    {
      get { return this.GetBoolean("ShowStatusIndicators", AnimatorApplicationSettings.DefaultShowStatusIndicators); }
      set { this.SaveSetting("ShowStatusIndicators", value); }
    }

    public bool ShowTransparency
    {
      get { return this.GetBoolean("ShowTransparency", AnimatorApplicationSettings.DefaultShowTransparency); }
      set { this.SaveSetting("ShowTransparency", value); }
    }
    #endregion Properties
  }
}
