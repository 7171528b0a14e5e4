// Setting names, texts and image names the standard commands read (the resource class is missing from the parts).
namespace Cyotek.ApplicationServices.Commands.Resources
{
  internal static class Resources
  {
    #region Constants

    /// <summary>
    /// Appended to a command's text, so "Open" becomes "Open...".
    /// </summary>
    public const string CommandOpenFileNameSuffix = "...";

    /// <summary>
    /// Starts with a space so "Save" + this gives "Save &amp;As...".
    /// </summary>
    public const string CommandSaveAsFileNameSuffix = " &As...";

    public const string DEFAULT_FOLDER_SETTING = "DefaultFolder";

    /// <summary>
    /// {0} takes a toolbar name, so "Standard" gives "Toolbar.Standard.Visible".
    /// </summary>
    public const string MENU_SETTINGS_VISIBLE_FORMAT = "Toolbar.{0}.Visible";

    /// <summary>
    /// A prefix put in front of a toolbar name to form a command name.
    /// </summary>
    public const string TOOLBAR_MENU_COMMAND = "toolbar.";

    #endregion

    #region Fields

    /// <summary>
    /// Each field holds only an image name; nothing here loads image data.
    /// </summary>
    public static readonly ImageResource Copy_Small = new ImageResource("Copy_Small");

    public static readonly ImageResource New_File_Small = new ImageResource("New_File_Small");

    public static readonly ImageResource Open_Folder_Small = new ImageResource("Open_Folder_Small");

    public static readonly ImageResource Save_Small = new ImageResource("Save_Small");

    #endregion
  }

  /// <summary>
  /// Wraps a single read-only name set in the constructor.
  /// </summary>
  internal sealed class ImageResource
  {
    #region Constructors

    public ImageResource(string name)
    {
      this.Name = name;
    }

    #endregion

    #region Properties

    public string Name { get; }

    #endregion
  }
}
