namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Lets the user choose a font; the standard font dialog under the toolkit's name.
  /// </summary>
  public class FontDialog : System.Windows.Forms.FontDialog
  {
  }
}
