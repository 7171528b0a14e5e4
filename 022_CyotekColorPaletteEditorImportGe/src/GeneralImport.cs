/*
 * Supplies a palette-import wizard. Page index 1 is an ImportWizardPage built from the current
 * palette, and other indexes fall back to the base provider. Import builds a ColorPalette from the
 * ColorCollection that this page stores under "Palette" in PropertyBag, so Import relies on that
 * page having moved next first.
 */
using Cyotek.ApplicationServices.ImportExport;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Import.General
{
  public class GeneralImport : ImportProvider<ColorPalette>
  {
    public GeneralImport()
    {
    }

    public override string Description
    {
      get
      {
        return Resources.GeneralImportProvider_Description;
      }
    }

    public override string Title
    {
      get
      {
        return Resources.GeneralImportProvider_Title;
      }
    }

    public override string GetHelpTopic(int index)
    {
      return Resources.GeneralImport_chm;
    }

    public override WizardPage GetPage(int index)
    {
      WizardPage page;

      switch (index)
      {
        case 1:
          page = new ImportWizardPage(this.Current);
          break;
        default:
          page = base.GetPage(index);
          break;
      }

      return page;
    }

    public override ColorPalette Import()
    {
      // The value under "Palette" is written by ImportWizardPage.OnMoveNext only when validation
      // passes.
      return new ColorPalette((ColorCollection)this.PropertyBag["Palette"]);
    }

    public override WizardStage NextStage(int index)
    {
      WizardStage next;

      switch (index)
      {
        // After page 1, the wizard always advances to the next stage instead of taking the base
        // rule for that index.
        case 1:
          next = WizardStage.Next;
          break;

        default:
          next = base.NextStage(index);
          break;
      }

      return next;
    }
  }
}
