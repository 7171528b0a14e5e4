/*
 * Binds ApplicationAction.PrintPreview, for any window type, with Ctrl+Shift+P as its shortcut and
 * accelerator v.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class PrintPreviewApplicationActionCommand : ApplicationActionCommand
  {
    public PrintPreviewApplicationActionCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(4916), WindowType.Any, ApplicationAction.PrintPreview)
    {
      this.Accelerator = 'v';
      ShortcutKeys = Keys.P | Keys.Control | Keys.Shift;
    }
  }
}
