/*
 * Collects constant names, identifiers and texts used by the shell, grouped into small static
 * classes. Several constants are built from constants in other classes, so those sources must
 * themselves stay const for this file to compile.
 */
namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// Folder, menu, window and file names of the GifAnimator shell.
  /// </summary>
  internal static class Constant
  {
    internal static class EditorShells
    {
      /// <summary>
      /// Doubled quotes in the verbatim string become literal quotes. This keeps the program path
      /// and the {0} file argument whole when either contains spaces. {0} is filled by
      /// string.Format, and the $(StartupPath) token is left exactly as written.
      /// </summary>
      public const string StandardPaletteEditor = @"""$(StartupPath)/../ColorPaletteEditor/Cyotek.ColorPaletteEditor.Client.exe"" ""{0}""";
    }

    internal static class Extensions
    {
      /// <summary>
      /// These extensions carry a leading dot, unlike the "aco" entry in the swatch serializer's
      /// extension list.
      /// </summary>
      public const string Gif = ".gif";

      public const string GimpPalette = ".gpl";

      public const string PhotoshopSwatch = ".aco";

      public const string SierraProPalette = ".pal";
    }

    internal static class Folders
    {
      public const string Plugins = "Plugins";

      public const string UserPresets = "Presets";
    }

    internal static class FormatDescriptions
    {
      public const string EditFrame = "Edit Frame";

      public const string EditPalette = "Edit Palette";
    }

    internal static class Names
    {
      internal static class MenuItems
      {
        public const string Edit = "&Edit";

        public const string File = "&File";
      }

      internal static class Window
      {
        public const string FrameProperties = "Image Properties";
      }
    }

    internal static class Windows
    {
      public const string PropertyGridMessageBox = "The outside editor could not be started.";
    }
  }

  internal static class AnimatorWindowNames
  {
    /// <summary>
    /// The window identifiers are plain strings and are matched as text, not parsed.
    /// </summary>
    public const string AnimationPreviewWindow = "c90738bc-36bc-4643-9c43-e717e1d44bc6";

    public const string FramePropertiesWindow = "c9073813-cd56-42c9-a161-294ff8f9ca6e";

    /// <summary>
    /// The value is concatenated at compile time, so AnimatorApplication.Namespace must be a const
    /// string.
    /// </summary>
    public const string ProjectsWindow = AnimatorApplication.Namespace + ".AnimationPreview";
  }

  internal static class AppCommandKeys
  {
    public const string CommandImageFrame = "statusLabel";
  }

  /// <summary>
  /// A stand-in for the hidden embedded key data; nothing reads it.
  /// </summary>
  internal static class EmbeddedData
  {
    public static readonly byte[] Payload = new byte[0];
  }

  internal static class GifAnimatorApplication
  {
    internal static class DocumentTypes
    {
      /// <summary>
      /// Like the window identifiers, the document type is compared as a string.
      /// </summary>
      public const string Image = "c907389d-660c-4ca7-aaa5-7e1129750dd4";
    }
  }

  /// <summary>
  /// The window properties command opens the frame properties window (PROJECTS.md: "Image Properties").
  /// </summary>
  internal static class ImageProperties
  {
    /// <summary>
    /// The dock position reuses the frame properties window identifier, so the two always match.
    /// </summary>
    public const string DockPosition = AnimatorWindowNames.FramePropertiesWindow;
  }

  internal static class MainWindow
  {
    /// <summary>
    /// The value aliases the toolbar manager's constant, so renaming the toolbar there also changes
    /// it here.
    /// </summary>
    public const string AnimationToolBar = AnimatorToolbarManager.AnimationPlayerToolbarName;
  }

  internal static class ProjectApplication
  {
    public const string ImageFlagBlue = "Images/FlagBlue16.png";

    public const string ImageFlagOrange = "Images/FlagOrange16.png";

    public const string ImageFlagPurple = "Images/FlagPurple16.png";
  }

  internal static class Res
  {
    public const string AnimationPlayerToolbarName = "Animation Player";

    public const string ImageToolbarName = "Image";

    public const string ProjectToolbarName = "Project";

    public const string ViewToolbarName = "View";
  }

  /// <summary>
  /// A stand-in for the hidden string table: a key gives itself as text.
  /// </summary>
  internal static class ResourceStringLookup
  {
    /// <summary>
    /// Returns the key's decimal text; for example, key 42 gives "42". No culture is passed, so the
    /// current culture formats the number.
    /// </summary>
    public static string GetDecodedString(int key)
    {
      return key.ToString();
    }
  }

  internal static class WindowClasses
  {
    public const string Animation = "AnimationEditor";
  }
}
