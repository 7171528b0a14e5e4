using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// Edits the properties of a segment in a property grid.
  /// </summary>
  public static class SegmentPropertiesDialog
  {
    #region Static Methods

    public static bool ShowProperties(Segment segment)
    {
      return PropertiesDialog.ShowProperties(segment, "Segment Properties");
    }

    #endregion
  }

  /// <summary>
  /// Edits the properties of a slice in a property grid.
  /// </summary>
  public static class SlicePropertiesDialog
  {
    #region Static Methods

    public static bool ShowProperties(Slice slice)
    {
      return PropertiesDialog.ShowProperties(slice, "Slice Properties");
    }

    #endregion
  }

  internal class PropertiesDialog : Dialog
  {
    #region Static Methods

    /// <summary>
    /// The grid edits the object in place; the dialog only closes.
    /// </summary>
    public static bool ShowProperties(object value, string title)
    {
      using (PropertiesDialog dialog = new PropertiesDialog())
      {
        Button closeButton;

        closeButton = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
        dialog.Text = title;
        dialog.ClientSize = new System.Drawing.Size(320, 360);
        dialog.Controls.Add(new PropertyGrid { SelectedObject = value, Dock = DockStyle.Fill, ToolbarVisible = false });
        dialog.Controls.Add(closeButton);
        dialog.AcceptButton = closeButton;
        dialog.CancelButton = closeButton;

        return dialog.Run();
      }
    }

    #endregion
  }
}
