/*
 * Supplies the Visual Studio 2010 colour table and display name to the shared theme base; each
 * read builds a new table.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  public class VisualStudio2010Theme : ProfessionalColorTableThemeBase
  {
    #region Protected Properties

    protected override System.Windows.Forms.ProfessionalColorTable ThemeColorTable => new Vs2010ToolStripProfessionalColorTable();

    protected override string Name => "Visual Studio 2010";

    #endregion Protected Properties
  }
}
