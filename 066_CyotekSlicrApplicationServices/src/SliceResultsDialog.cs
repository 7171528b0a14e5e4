/*
 * A modal dialog listing the files recorded in a project's LastBuildResults, one row per result,
 * with files that were not written marked as skipped. The list is filled once in the constructor,
 * so it shows the results as they stood when the dialog was built. Run optionally plays the system
 * asterisk sound, then shows the dialog modally.
 */
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using ListBox = System.Windows.Forms.ListBox;

namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// Lists the files the last slicing of a project wrote.
  /// </summary>
  public class SliceResultsDialog : Dialog
  {
    #region Fields

    /// <summary>
    /// Set at construction and read only by Run.
    /// </summary>
    private readonly bool _playSounds;

    #endregion

    #region Constructors

    public SliceResultsDialog(SlicrProject project, bool playSounds)
    {
      ListBox listBox;
      Button closeButton;

      _playSounds = playSounds;
      this.Text = "Slice Results";
      this.ClientSize = new Size(460, 300);
      listBox = new ListBox { Location = new Point(12, 30), Size = new Size(436, 225), HorizontalScrollbar = true };
      // Close returns DialogResult.Cancel and is the form's CancelButton, so both it and Escape
      // close the dialog.
      closeButton = new Button { Text = "&Close", DialogResult = DialogResult.Cancel, Location = new Point(373, 265) };

      foreach (SliceResult result in project.LastBuildResults)
      {
        // A result whose FileWritten is false shows its name with a suffix, for example "a.png
        // (skipped)".
        listBox.Items.Add(result.FileWritten ? result.FileName : result.FileName + " (skipped)");
      }

      this.Controls.Add(new Label { Text = "Files produced by slicing:", AutoSize = true, Location = new Point(9, 9) });
      this.Controls.Add(listBox);
      this.Controls.Add(closeButton);
      this.CancelButton = closeButton;
    }

    #endregion

    #region Methods

    public void Run()
    {
      if (_playSounds)
      {
        SystemSounds.Asterisk.Play();
      }

      this.ShowDialog();
    }

    #endregion
  }
}
