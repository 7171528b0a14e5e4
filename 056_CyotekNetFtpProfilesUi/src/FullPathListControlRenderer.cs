using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  /// <summary>
  /// Draws list items as ListControlRenderer does, except that the closed combo box shows the
  /// selected item's full path (its less indented parents before it, e.g. "Work / Site / Images").
  /// </summary>
  internal class FullPathListControlRenderer : ListControlRenderer
  {
    #region Methods

    public override void DrawItemText(IListControl parent, ListControlDrawItemEventArgs e)
    {
      if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit && e.Index >= 0 && e.Item != null)
      {
        e = new ListControlDrawItemEventArgs(e, new ImageComboItem(this.GetFullPath(parent.Items, e.Index)) { Indent = e.Item.Indent })
        {
          Image = e.Image,
          Offset = e.Offset
        };
      }

      base.DrawItemText(parent, e);
    }

    private string GetFullPath(IList items, int index)
    {
      List<string> parts;
      int indent;

      parts = new List<string>();
      indent = int.MaxValue;

      // Walking back up the list, each item less indented than the last one kept is a parent.
      for (int i = index; i >= 0 && indent > 0; i--)
      {
        if (items[i] is ImageComboItem item && item.Indent < indent)
        {
          parts.Insert(0, item.Text);
          indent = item.Indent;
        }
      }

      return string.Join(" / ", parts);
    }

    #endregion
  }
}
