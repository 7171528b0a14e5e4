/*
 * Holds the import/export wizard's error titles and messages as constants, with a nested Strings
 * class for the messages about loading providers and the plug-in folder. The messages with {0} are
 * format strings.
 */
namespace Cyotek.ApplicationServices.ImportExport
{
  /// <summary>
  /// Texts of the import/export wizard.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string ErrorTitle_OperationFailed = "Operation Failed";

    public const string ImportExportWrapper_UnknownWizardMode = "The wizard mode is not supported.";

    /// <summary>
    /// {0} takes the page index asked of the provider.
    /// </summary>
    public const string Operation_PageNotFound = "The provider has no page {0}.";

    #endregion

    #region Nested Types

    internal static class Strings
    {
      public const string ApplicationError_Title = "Application Error";

      public const string ImportExportForm_DoAction_Invalid_Exception_Message = "The selected provider can neither import nor export this item.";

      public const string ImportExportWizard_ExporterManager_Exception_Message = "An export provider could not be loaded.";

      public const string ImportExportWizard_ImporterManager_Exception_Message = "An import provider could not be loaded.";

      /// <summary>
      /// The escaped quotes put the folder path, {0}, in quotation marks.
      /// </summary>
      public const string ImportExportWizard_WithPluginPath_NotExists_Message = "The plug-in folder \"{0}\" does not exist.";
    }

    #endregion
  }
}
