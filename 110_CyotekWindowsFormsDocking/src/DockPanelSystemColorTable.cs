namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// System colour scheme: the professional table's system and professional colours as they are.
  /// </summary>
  internal class DockPanelSystemColorTable : DockPanelProfessionalColorTable
  {
  }
}
