namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Translation keys of the list view column menu, with the texts used when a key has no translation.
  /// </summary>
  internal static class ListViewExLocalization
  {
    #region Constants

    public const string TranslationKeyCommandsAutoSizeAllColumns = "ListView.Commands.AutoSizeAllColumns";

    public const string TranslationKeyCommandsAutoSizeColumns = "ListView.Commands.AutoSizeColumn";

    public const string TranslationKeyCommansShowColumns = "ListView.Commands.ShowColumns";

    #endregion Constants

    #region Properties

    public static string AutoSizeAllColumnsText => Properties.Resources.ListView_AutoSizeAllColumnsText;

    public static string AutoSizeColumnsText => Properties.Resources.ListView_AutoSizeColumnsText;

    public static string ShowColumnsText => Properties.Resources.ListView_ShowColumnsText;

    #endregion Properties
  }
}
