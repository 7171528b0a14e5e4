namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A heading label.
  /// </summary>
  public class HeaderLabel : SimpleLabel
  {
  }
}
