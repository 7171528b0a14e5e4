/*
 * Small modal pickers built on Dialog. ListSelectionDialog builds a list box above a right-aligned
 * OK/Cancel row, and two subclasses fill it with document definitions or open documents. Each
 * subclass reads its result back from the list's current selection. The dialog o is a one-line
 * text prompt, prefilled with a tool's arguments.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Base of the small list dialogs below: a list box over OK and Cancel buttons.
  /// </summary>
  public class ListSelectionDialog : Dialog
  {
    #region Constructors

    /// <summary>
    /// The list is added before the button row. WinForms docks the last-added control first, so the
    /// buttons claim the bottom strip and the list fills what is left.
    /// </summary>
    public ListSelectionDialog(string title)
    {
      Button okButton;
      Button cancelButton;
      FlowLayoutPanel buttons;

      this.List = new System.Windows.Forms.ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
      // With RightToLeft flow, the control added first sits at the right edge, so Cancel ends up
      // rightmost and OK sits to its left.
      buttons.Controls.Add(cancelButton);
      buttons.Controls.Add(okButton);

      this.Text = title;
      this.ClientSize = new Size(360, 280);
      this.Controls.Add(this.List);
      this.Controls.Add(buttons);
      // Enter triggers OK and Escape triggers Cancel through the form's accept and cancel buttons.
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
      // Double-clicking the list closes the dialog with OK, using whatever item is selected at
      // that moment.
      this.List.DoubleClick += (sender, e) => this.DialogResult = DialogResult.OK;
    }

    #endregion

    #region Properties

    protected System.Windows.Forms.ListBox List { get; }

    #endregion
  }

  /// <summary>
  /// Lets the user pick which kind of document to create.
  /// </summary>
  public class DocumentSelectionDialog : ListSelectionDialog
  {
    #region Constructors

    public DocumentSelectionDialog(IEnumerable<IDocumentDefinition> documents)
      : base("New Document")
    {
      this.List.DisplayMember = nameof(IDocumentDefinition.Title);
      this.List.Items.AddRange(documents.Cast<object>().ToArray());
      // The first entry is preselected so that pressing OK straight away returns a definition. An
      // empty list gets index -1.
      this.List.SelectedIndex = this.List.Items.Count != 0 ? 0 : -1;
    }

    #endregion

    #region Properties

    /// <summary>
    /// This is null when nothing is selected, for example when the definitions were empty.
    /// </summary>
    public IDocumentDefinition SelectedDocument => (IDocumentDefinition)this.List.SelectedItem;

    #endregion
  }

  /// <summary>
  /// Lists the open documents so one can be brought to the front.
  /// </summary>
  public class WindowListDialog : ListSelectionDialog
  {
    #region Constructors

    public WindowListDialog(IApplication application)
      : base("Windows")
    {
      this.List.DisplayMember = nameof(IDocument.Caption);
      this.List.Items.AddRange(application.Documents.Cast<object>().ToArray());
      // The active document is preselected, so confirming without a change returns the same
      // document.
      this.List.SelectedItem = application.ActiveDocument;
    }

    #endregion

    #region Properties

    public IDocument ActiveDocument => (IDocument)this.List.SelectedItem;

    #endregion
  }

  /// <summary>
  /// Asks for the arguments of an external tool that prompts for them before it runs.
  /// </summary>
  internal class o : Dialog
  {
    #region Fields

    private readonly System.Windows.Forms.TextBox _argumentsTextBox;

    #endregion

    #region Constructors

    public o(IExternalTool tool)
    {
      Button okButton;
      Button cancelButton;

      // The box starts with the tool's stored arguments, which the user can edit or accept as they
      // are.
      _argumentsTextBox = new TextBox { Text = tool.Arguments, Dock = DockStyle.Top };
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

      this.Text = tool.Title;
      this.ClientSize = new Size(400, 60);
      // The text box is added last, so it is docked first across the top. The two right-docked
      // buttons then share the space below it, with Cancel at the far right.
      this.Controls.Add(okButton);
      this.Controls.Add(cancelButton);
      this.Controls.Add(_argumentsTextBox);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    /// <summary>
    /// This is the box's current text whether or not the user changed it. It only means something
    /// after the dialog closes with OK.
    /// </summary>
    public string Arguments => _argumentsTextBox.Text;

    #endregion
  }
}
