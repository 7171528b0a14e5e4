/*
 * Supplies the Visual Studio 2012 Light colour table and display name to the shared theme base;
 * each read builds a new table.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  public class VisualStudio2012LightTheme : ProfessionalColorTableThemeBase
  {
    #region Protected Properties

    protected override System.Windows.Forms.ProfessionalColorTable ThemeColorTable => new Vs2012LightColorTable();

    protected override string Name => "Visual Studio 2012 Light";

    #endregion Protected Properties
  }
}
