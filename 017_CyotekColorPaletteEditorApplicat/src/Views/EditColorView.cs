/*
 * Defines a standard viewer that passes a fixed GUID string to its base constructor, sets its
 * accelerator, image, shortcut keys and order index, and creates its control when asked.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  [LocalizableAttribute(true)]
  [AutoLoadAttribute]
  public class EditColorView : ViewerBase
  {
    public EditColorView()
      : base("{0FD51224-7A93-44a1-AC1F-2F422A11882C}")
    {
      this.Type = ViewerType.Standard;
      this.Accelerator = 'c';
      this.SmallImageName = "ColorSchemes.ColorSchemes.png";
      this.ShortcutKeys = Keys.Space | Keys.LButton | Keys.RButton | Keys.ShiftKey | Keys.Control;
      this.OrderIndex = 10;
    }

    protected override Control CreateControl()
    {
      // Each call returns a new EditColorViewInterface, because this class keeps no reference to
      // reuse.
      return new EditColorViewInterface();
    }
  }
}
