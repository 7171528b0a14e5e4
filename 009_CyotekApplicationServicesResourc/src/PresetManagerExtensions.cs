/*
 * Builds a dialog at run time that lists the names of a PresetManager's presets and renames or
 * deletes the selected one through the manager. The list is updated only after the manager call,
 * and the dialog is disposed when it closes.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.ResourceManager
{
  /// <summary>
  /// The preset manager dialog: lists the presets of a <see cref="PresetManager"/> to rename or delete them.
  /// </summary>
  public static class PresetManagerExtensions
  {
    #region Static Methods

    public static DialogResult ShowManagerDialog(this PresetManager manager, IWin32Window owner)
    {
      using (Form dialog = new Form())
      {
        ListBox listBox;
        FlowLayoutPanel buttons;
        Button renameButton;
        Button deleteButton;
        Button closeButton;

        listBox = new ListBox { Dock = DockStyle.Fill, Sorted = true };
        buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
        renameButton = new Button { Text = "&Rename" };
        deleteButton = new Button { Text = "&Delete" };
        closeButton = new Button { Text = "Close", DialogResult = DialogResult.OK };

        // Only names are listed, so the rename and delete handlers act on the manager by name.
        foreach (Preset preset in manager)
        {
          listBox.Items.Add(preset.Name);
        }

        renameButton.Click += (sender, e) =>
        {
          string name;

          // SelectedItem is null when nothing is selected, so both buttons do nothing then.
          name = listBox.SelectedItem as string;

          if (name != null)
          {
            string newName;

            // The current name is offered as the default answer.
            newName = Cyotek.Windows.Forms.InputDialog.ShowInputDialog(dialog, Strings.PresetPrompt, dialog.Text, name);

            // An empty answer or an unchanged name skips the rename.
            if (!string.IsNullOrEmpty(newName) && newName != name)
            {
              manager.Rename(name, newName);
              // Replaces the entry at its current index instead of removing and re-adding it.
              listBox.Items[listBox.SelectedIndex] = newName;
            }
          }
        };

        deleteButton.Click += (sender, e) =>
        {
          string name;

          name = listBox.SelectedItem as string;

          // The list entry is removed only when Delete returns true.
          if (name != null && manager.Delete(name))
          {
            listBox.Items.Remove(name);
          }
        };

        // With RightToLeft flow, the first control is placed at the right, so the order reads
        // Rename, Delete, Close.
        buttons.Controls.AddRange(new Control[] { closeButton, deleteButton, renameButton });
        dialog.Controls.Add(listBox);
        dialog.Controls.Add(buttons);
        dialog.Text = "Presets";
        dialog.AcceptButton = closeButton;
        // Close is both the accept and cancel button, so Enter and Esc each return
        // DialogResult.OK.
        dialog.CancelButton = closeButton;
        dialog.StartPosition = FormStartPosition.CenterParent;
        dialog.ShowInTaskbar = false;

        return dialog.ShowDialog(owner);
      }
    }

    #endregion
  }
}
