using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Xunit;

namespace AppServicesV2.Tests
{
  public class CommandBarTests
  {
    [Fact]
    public void MenuItemsStayEnabledAfterTheirWindowWasDisabled()
    {
      using (TestFormsApplication application = new TestFormsApplication(StartupMode.Unattended, new TypeInjector()))
      {
        ICommandBarItem item;

        item = application.MenuItems.Add(KnownMenuItems.Help, 'h');

        // as Mono's modal loop does with the other forms while a dialog is shown
        application.Window.Enabled = false;
        application.Window.Enabled = true;

        Assert.True(((ToolStripItem)item).Enabled);
        Assert.True(item.Enabled);
      }
    }
  }
}
