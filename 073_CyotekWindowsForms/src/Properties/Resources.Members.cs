/*
 * Adds typed accessors to the partial Resources class. Each string property looks up its name
 * through ResourceManager with resourceCulture on every read. Each bitmap property builds a new
 * Bitmap of a fixed size on every read.
 */
using System.Drawing;

namespace Cyotek.Windows.Forms.Properties
{
  /// <summary>
  /// The resource entries the code reads that the generated half does not list. Images are blank
  /// placeholders of the size the caller expects.
  /// </summary>
  internal partial class Resources
  {
    #region Properties

    /// <summary>
    /// The property name matches the resource key; if the key is renamed without the property, or
    /// the other way round, GetString returns null.
    /// </summary>
    internal static string AboutDialog_GetProductName_Cyotek => ResourceManager.GetString("AboutDialog_GetProductName_Cyotek", resourceCulture);

    internal static string AboutDialog_GetProductVersion_UnoClockCopyrightDate => ResourceManager.GetString("AboutDialog_GetProductVersion_UnoClockCopyrightDate", resourceCulture);

    internal static string AboutDialog_GetProductVersion_UnoClockHash => ResourceManager.GetString("AboutDialog_GetProductVersion_UnoClockHash", resourceCulture);

    /// <summary>
    /// There is no caching: each access does a fresh lookup, so a caller that reads a text in a
    /// loop repeats the work.
    /// </summary>
    internal static string COMBOBOX_NULL => ResourceManager.GetString("COMBOBOX_NULL", resourceCulture);

    /// <summary>
    /// Keys are passed straight to GetString, which compares them case-sensitively unless the
    /// ResourceManager is set to ignore case.
    /// </summary>
    internal static string Common_AbortButtonText => ResourceManager.GetString("Common_AbortButtonText", resourceCulture);

    internal static string Dialog_OnLoad_OKText => ResourceManager.GetString("Dialog_OnLoad_OKText", resourceCulture);

    /// <summary>
    /// These three texts are read through MachineTranslation for exception messages.
    /// </summary>
    internal static string Exception_TypeExpected => ResourceManager.GetString("Exception_TypeExpected", resourceCulture);

    internal static string Exception_TypeNotEnum => ResourceManager.GetString("Exception_TypeNotEnum", resourceCulture);

    internal static string Exception_ValueNotSupported => ResourceManager.GetString("Exception_ValueNotSupported", resourceCulture);

    /// <summary>
    /// ListViewExLocalization reads these three as the column-menu texts to use when a key has no
    /// translation.
    /// </summary>
    internal static string ListView_AutoSizeAllColumnsText => ResourceManager.GetString("ListView_AutoSizeAllColumnsText", resourceCulture);

    internal static string ListView_AutoSizeColumnsText => ResourceManager.GetString("ListView_AutoSizeColumnsText", resourceCulture);

    internal static string ListView_ShowColumnsText => ResourceManager.GetString("ListView_ShowColumnsText", resourceCulture);

    internal static string Strings_Cancel => ResourceManager.GetString("Strings_Cancel", resourceCulture);

    internal static string Strings_Pause => ResourceManager.GetString("Strings_Pause", resourceCulture);

    internal static string Strings_Resume => ResourceManager.GetString("Strings_Resume", resourceCulture);

    internal static string Strings_UntitledText => ResourceManager.GetString("Strings_UntitledText", resourceCulture);

    internal static string TreeView_MultipleKeyMatches => ResourceManager.GetString("TreeView_MultipleKeyMatches", resourceCulture);

    internal static string VersionsDialog_OnLoad_Assembly => ResourceManager.GetString("VersionsDialog_OnLoad_Assembly", resourceCulture);

    internal static string VersionsDialog_OnLoad_Commit => ResourceManager.GetString("VersionsDialog_OnLoad_Commit", resourceCulture);

    internal static string VersionsDialog_OnLoad_Company => ResourceManager.GetString("VersionsDialog_OnLoad_Company", resourceCulture);

    internal static string VersionsDialog_OnLoad_Copy => ResourceManager.GetString("VersionsDialog_OnLoad_Copy", resourceCulture);

    internal static string VersionsDialog_OnLoad_FileVersion => ResourceManager.GetString("VersionsDialog_OnLoad_FileVersion", resourceCulture);

    internal static string VersionsDialog_OnLoad_InformationalVersion => ResourceManager.GetString("VersionsDialog_OnLoad_InformationalVersion", resourceCulture);

    internal static string VersionsDialog_OnLoad_Location => ResourceManager.GetString("VersionsDialog_OnLoad_Location", resourceCulture);

    internal static string VersionsDialog_OnLoad_Title => ResourceManager.GetString("VersionsDialog_OnLoad_Title", resourceCulture);

    internal static string VersionsDialog_OnLoad_ToCopyToTheClipboard => ResourceManager.GetString("VersionsDialog_OnLoad_ToCopyToTheClipboard", resourceCulture);

    internal static string VersionsDialog_RefreshList_ApplicationRuntime => ResourceManager.GetString("VersionsDialog_RefreshList_ApplicationRuntime", resourceCulture);

    internal static string VersionsDialog_RefreshList_BuiltOn => ResourceManager.GetString("VersionsDialog_RefreshList_BuiltOn", resourceCulture);

    internal static string VersionsDialog_RefreshList__GMT_ => ResourceManager.GetString("VersionsDialog_RefreshList__GMT_", resourceCulture);

    /// <summary>
    /// Each read returns a distinct 16 × 16 Bitmap that the caller owns and should dispose; two
    /// reads never give the same instance.
    /// </summary>
    internal static Bitmap bmi => new Bitmap(16, 16);

    internal static Bitmap bmj => new Bitmap(16, 16);

    internal static Bitmap bmk => new Bitmap(16, 16);

    internal static Bitmap bml => new Bitmap(16, 16);

    internal static Bitmap bmm => new Bitmap(16, 16);

    /// <summary>
    /// The same per-read creation applies here, at 96 × 96.
    /// </summary>
    internal static Bitmap cyotek_logo_about_96 => new Bitmap(96, 96);

    #endregion Properties
  }
}
