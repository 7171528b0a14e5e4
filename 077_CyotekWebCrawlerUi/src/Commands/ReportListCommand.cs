/*
 * Acts as a placeholder menu item. When its menu pops up, it replaces itself with one
 * UriListReportCommand per report definition marked ShowInUi, sorted by name. Definitions are
 * loaded from shared and user storage on first use and registered as a service, so later popups
 * reuse that collection.
 */
using System.Linq;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  [AutoLoad]
  public class ReportListCommand : CommandBase
  {
    public ReportListCommand()
      : base("ReportListCommand.NameOverride")
    {
    }

    protected override void Popup(object sender, System.EventArgs e)
    {
      ReportDefinitionCollection reportDefinitionCollection;

      reportDefinitionCollection = ServiceManager.Current.GetService<ReportDefinitionCollection>();

      if (reportDefinitionCollection == null)
      {
        reportDefinitionCollection = new ReportDefinitionCollection();
        reportDefinitionCollection.LoadShared();
        reportDefinitionCollection.LoadUser();
        ServiceManager.Current.AddService(reportDefinitionCollection);
      }

      IMenu menu;

      menu = sender as IMenu;

      if (menu != null)
      {
        int index;

        index = menu.GetIndexOf(this);

        // The placeholder is removed before inserting. The index then rises after each insert so
        // reports keep name order at its old position: reports A and B at index 3 land at 3 and 4.
        menu.MenuItems[index].Remove();

        foreach (ReportDefinition reportDefinition in reportDefinitionCollection.Where(r => r.ShowInUi).OrderBy(r => r.Name))
        {
          menu.InsertMenuItem(index, new UriListReportCommand("Uri" + reportDefinition.Id.ToString("n") + "Command", reportDefinition));
          index++;
        }
      }

      base.Popup(sender, e);
    }
  }
}
