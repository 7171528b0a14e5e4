namespace Cyotek.ColorPaletteEditor
{
  /// <summary>
  /// Texts (translated through TranslationProvider) and property bag keys of the general export.
  /// </summary>
  internal static class Constants
  {
    #region Constants

    public const string ColorCountExactError = "The selected format requires exactly {0} colours, but the palette has {1}.";

    public const string ColorCountRangeError = "The selected format requires between {0} and {1} colours, but the palette has {2}.";

    public const string ColorNamesLostWarning = "The selected format does not store colour names; names will be lost.";

    public const string ColorTypeMismatchWarning = "The selected format stores colours differently from the source format; colours may change.";

    public const string ExportConfirmMessage = "{0}\r\nDo you want to continue?";

    public const string ExportDescription = "Exports the palette to any of the writable palette formats.";

    public const string ExportFileName = "FileName";

    public const string ExportFilterIndex = "FilterIndex";

    public const string ExportIssuesMessage = "The following issues were found with the export:\r\n\r\n{0}";

    public const string ExportTitle = "General Export";

    public const string ExportValidationTitle = "Export Palette";

    public const string SaveTitle = "Export Palette As";

    #endregion
  }
}
