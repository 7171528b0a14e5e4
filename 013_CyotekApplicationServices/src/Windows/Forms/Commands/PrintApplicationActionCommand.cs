/*
 * Binds ApplicationAction.Print, for any window type, with Ctrl+P as its shortcut, accelerator p
 * and a small image.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class PrintApplicationActionCommand : ApplicationActionCommand
  {
    public PrintApplicationActionCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(4934), WindowType.Any, ApplicationAction.Print)
    {
      this.Accelerator = 'p';
      ShortcutKeys = Keys.P | Keys.Control;
      SmallImageName = StringResourceLoader.LookupString(4973);
    }
  }
}
