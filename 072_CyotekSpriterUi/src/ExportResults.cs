using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Lists the files an export wrote, one row per file with its folder.
  /// </summary>
  internal class ExportResults : ListView
  {
    #region Constructors

    public ExportResults(IContainer container)
    {
      container.Add(this);

      this.View = View.Details;
      this.FullRowSelect = true;
      this.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.Columns.Add("File", 180);
      this.Columns.Add("Folder", 300);
    }

    #endregion

    #region Methods

    public void AddResult(string fileName)
    {
      this.Items.Add(new ListViewItem(new[] { Path.GetFileName(fileName), Path.GetDirectoryName(fileName) }) { Tag = fileName });
    }

    #endregion
  }
}
