namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Button and caption texts of this assembly's dialogs, read from its resources.
  /// </summary>
  internal sealed class Strings
  {
    #region Fields

    public static readonly Strings Instance = new Strings();

    #endregion Fields

    #region Properties

    public static string UntitledText => Properties.Resources.Strings_UntitledText;

    public string Cancel => Properties.Resources.Strings_Cancel;

    public string Pause => Properties.Resources.Strings_Pause;

    public string Resume => Properties.Resources.Strings_Resume;

    #endregion Properties
  }
}
