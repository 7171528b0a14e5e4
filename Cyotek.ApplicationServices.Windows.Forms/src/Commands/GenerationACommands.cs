// Generation A standard commands that the programs register or look up by type and no part holds (013's
// EditCommand, its Edit*Command classes, HelpAboutCommand, HelpCustomerFeedbackOptionsCommand and ToolsOptionsCommand
// are the generation B copies).
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Runs an edit action on the focused control: the first control from the focus outwards that handles it
  /// through <see cref="IActionProcessor"/>, or a text box.
  /// </summary>
  [AutoLoad]
  public abstract class EditCommand : CommandBase
  {
    #region Constructors

    protected EditCommand(string name, ApplicationAction action)
      : base(name)
    {
      this.Action = action;
    }

    #endregion

    #region Properties

    public ApplicationAction Action { get; }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      Control control;

      base.Execute(commandSource, arguments);

      control = this.Application.MainForm;

      while (control is ContainerControl container && container.ActiveControl != null)
      {
        control = container.ActiveControl;
      }

      while (control != null && !this.PerformAction(control))
      {
        control = control.Parent;
      }
    }

    protected virtual bool PerformAction(Control control)
    {
      bool result;

      if (control is IActionProcessor processor)
      {
        result = processor.Execute(this.Action);
      }
      else if (control is TextBoxBase textBox)
      {
        // the shortcut keys of the edit commands would otherwise keep these keys from a text box
        result = true;

        switch (this.Action)
        {
          case ApplicationAction.Cut:
            textBox.Cut();
            break;
          case ApplicationAction.Copy:
            textBox.Copy();
            break;
          case ApplicationAction.Paste:
            textBox.Paste();
            break;
          case ApplicationAction.Delete:
            // like the Delete key: the selection, or else the character after the caret
            if (textBox.SelectionLength == 0 && textBox.SelectionStart < textBox.TextLength)
            {
              textBox.SelectionLength = 1;
            }

            textBox.SelectedText = string.Empty;
            break;
          case ApplicationAction.SelectAll:
            textBox.SelectAll();
            break;
          default:
            result = false;
            break;
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    #endregion
  }

  public class EditSelectAllCommand : EditCommand
  {
    #region Constructors

    public EditSelectAllCommand()
      : base(CommandNames.EditSelectAll, ApplicationAction.SelectAll)
    {
      this.Text = "Select &All";
      this.ShortcutKeys = Keys.Control | Keys.A;
    }

    #endregion
  }

  public class EditCutCommand : EditCommand
  {
    #region Constructors

    public EditCutCommand()
      : base(CommandNames.EditCut, ApplicationAction.Cut)
    {
      this.Text = "Cu&t";
      this.ShortcutKeys = Keys.Control | Keys.X;
    }

    #endregion
  }

  public class EditCopyCommand : EditCommand
  {
    #region Constructors

    public EditCopyCommand()
      : base(CommandNames.EditCopy, ApplicationAction.Copy)
    {
      this.Text = "&Copy";
      this.ShortcutKeys = Keys.Control | Keys.C;
    }

    #endregion
  }

  public class EditPasteCommand : EditCommand
  {
    #region Constructors

    public EditPasteCommand()
      : base(CommandNames.EditPaste, ApplicationAction.Paste)
    {
      this.Text = "&Paste";
      this.ShortcutKeys = Keys.Control | Keys.V;
    }

    #endregion
  }

  public class EditDeleteCommand : EditCommand
  {
    #region Constructors

    public EditDeleteCommand()
      : base(CommandNames.EditDelete, ApplicationAction.Delete)
    {
      this.Text = "&Delete";
      this.ShortcutKeys = Keys.Delete;
    }

    #endregion
  }

  [AutoLoad]
  public class HelpAboutCommand : HelpAboutCommandBase
  {
    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (AboutDialog dialog = new AboutDialog())
      {
        dialog.ShowDialog(this.Application.MainForm);
      }
    }

    #endregion
  }

  [AutoLoad]
  public class HelpCustomerFeedbackOptionsCommand : CommandBase
  {
    #region Constructors

    public HelpCustomerFeedbackOptionsCommand()
      : base(CommandNames.HelpCustomerFeedbackOptions)
    {
      this.Text = "Customer &Feedback Options...";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (YouHelpUsDialog dialog = new YouHelpUsDialog(this.Application.Settings))
      {
        dialog.Run(this.Application.MainForm);
      }
    }

    #endregion
  }

  /// <summary>
  /// Opens the options dialog with the settings pages the application form embeds.
  /// </summary>
  [Localizable(true)]
  public class ToolsOptionsCommand : OptionsCommandBase
  {
    #region Constructors

    public ToolsOptionsCommand()
      : base(CommandNames.ToolsOptions, Constants.OptionDialogPanelKeySettings)
    {
      this.Text = "&Options...";
    }

    #endregion
  }
}
