/*
 * Builds its whole layout in code: a list of the tools shown by Title, a property grid bound to
 * the selected tool, and a button row. The list box holds the same objects in the same order as
 * the collection, and Remove and Move Up change both at the same index to keep it so. Edits apply
 * to the collection at once; only closing with OK calls Save.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Edits the application's external tools: the list of tools, the selected tool's settings,
  /// removing and reordering; OK saves the collection.
  /// </summary>
  public class ExternalToolsDialog : Dialog
  {
    #region Fields

    private readonly System.Windows.Forms.ListBox _toolsListBox;

    private readonly IExternalToolCollection _tools;

    #endregion

    #region Constructors

    public ExternalToolsDialog(IExternalToolCollection tools)
    {
      PropertyGrid propertyGrid;
      FlowLayoutPanel buttons;
      Button okButton;
      Button cancelButton;
      Button removeButton;
      Button upButton;

      _tools = tools;
      _toolsListBox = new System.Windows.Forms.ListBox { Dock = DockStyle.Left, Width = 180, IntegralHeight = false, DisplayMember = nameof(IExternalTool.Title) };
      propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      removeButton = new Button { Text = "Remove" };
      upButton = new Button { Text = "Move Up" };
      buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
      // Right-to-left flow puts Cancel at the right edge and Move Up leftmost.
      buttons.Controls.AddRange(new Control[] { cancelButton, okButton, removeButton, upButton });

      for (int i = 0; i < tools.Count; i++)
      {
        _toolsListBox.Items.Add(tools[i]);
      }

      // The grid edits the selected tool object itself, so a change to Title or any other setting
      // lands in the collection straight away.
      _toolsListBox.SelectedIndexChanged += (sender, e) => propertyGrid.SelectedObject = _toolsListBox.SelectedItem;
      removeButton.Click += (sender, e) => this.RemoveSelectedTool();
      upButton.Click += (sender, e) => this.MoveSelectedToolUp();

      this.Text = "External Tools";
      this.ClientSize = new Size(520, 340);
      // Docked controls are laid out from the last added to the first. So the buttons take the
      // bottom, the list takes the left of what remains, and the grid fills the rest.
      this.Controls.Add(propertyGrid);
      this.Controls.Add(_toolsListBox);
      this.Controls.Add(buttons);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Methods

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      if (this.DialogResult == DialogResult.OK)
      {
        _tools.Save();
      }

      base.OnFormClosed(e);
    }

    private void MoveSelectedToolUp()
    {
      int index;

      index = _toolsListBox.SelectedIndex;

      // An index of -1 (nothing selected) or 0 (already first) does nothing. With index 2, the
      // tool moves to 1 in both lists and stays selected.
      if (index > 0)
      {
        IExternalTool tool;

        tool = _tools[index];
        _tools.RemoveAt(index);
        _tools.Insert(index - 1, tool);
        _toolsListBox.Items.RemoveAt(index);
        _toolsListBox.Items.Insert(index - 1, tool);
        _toolsListBox.SelectedIndex = index - 1;
      }
    }

    private void RemoveSelectedTool()
    {
      int index;

      index = _toolsListBox.SelectedIndex;

      if (index != -1)
      {
        _tools.RemoveAt(index);
        _toolsListBox.Items.RemoveAt(index);
      }
    }

    #endregion
  }
}
