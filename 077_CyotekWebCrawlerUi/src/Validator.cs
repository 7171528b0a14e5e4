/*
 * Runs validators and reports their failures to the user, returning whether the caller may
 * continue. The generic item overload validates once and shows any error in a message window. The
 * project overload loops: when a failure has a repair mode, BuildErrorDialog asks the user whether
 * to repair it. A Yes answer calls ApplyFixes and the loop revalidates, until the project passes,
 * the user declines, or ApplyFixes returns false. BuildErrorDialog chooses the buttons and icon
 * from the repair mode, adds an optional help link, and uses a message box instead on systems
 * older than Vista.
 */
using System;
using System.Windows.Forms;
using Cyotek.Web.Crawler.Validators;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public static class Validator
  {
    #region Static Methods

    /// <summary>
    /// A new TValidator is created on every call, so validators must not depend on state kept
    /// between calls.
    /// </summary>
    public static bool Validate<TItem, TValidator>(TItem item) where TValidator : IValidator<TItem>, new()
    {
      TValidator validator;
      ValidatorResult result;

      validator = new TValidator();

      result = validator.Validate(item);

      if (!result.Success)
      {
        MessageWindow.Show(result.ErrorText, result.ErrorInstructionText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }

      return result.Success;
    }

    public static bool Validate(Rule rule)
    {
      return Validator.Validate<Rule, RuleValidator>(rule);
    }

    /// <summary>
    /// Returns true when the project passes, when the user presses Cancel, or when the user presses
    /// No under AllowClose. Returns false after an error that has no repair mode, after any other
    /// refusal, or when ApplyFixes returns false.
    /// </summary>
    public static bool Validate<T>(WebCrawlerProject settings) where T : IProjectValidator, new()
    {
      bool success;
      bool done;
      TaskDialogResult result;
      T validator;

      validator = new T();

      success = false;
      done = false;

      do
      {
        ValidatorResult entry;

        entry = validator.Validate(settings);

        if (entry.Success)
        {
          success = true;
          done = true;
        }
        else if (entry.RepairMode == RepairMode.None)
        {
          MessageWindow.Show(entry.ErrorText, entry.ErrorInstructionText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          done = true;
        }
        else
        {
          success = false;
          result = Validator.BuildErrorDialog(entry);

          if (result == TaskDialogResult.Yes)
          {
            try
            {
              // When ApplyFixes returns true, done stays false and the loop validates the repaired
              // project again.
              if (!validator.ApplyFixes(entry, settings))
              {
                done = true;
              }
            }
            catch (System.Exception ex)
            {
              MessageWindow.Show(ex);

              // The loop continues after a failed repair, so the project is validated again and
              // the user may be prompted again.
              done = false;
            }
          }
          else
          {
            // Under ForceClose the OK button returns neither Yes nor Cancel, so pressing it ends
            // the loop with false.
            if (result == TaskDialogResult.Cancel || (result == TaskDialogResult.No && entry.RepairMode == RepairMode.AllowClose))
            {
              success = true;
            }

            done = true;
          }
        }
      } while (!done);

      return success;
    }

    private static void HandleHyperlinkClick(object sender, TaskDialogHyperlinkClickEventArgs e)
    {
      Cyotek.HelpSystem.ShowTopic(null, e.Url);
    }

    private static TaskDialogResult BuildErrorDialog(ValidatorResult result)
    {
      RepairMode repairMode;
      TaskDialogResult taskDialogResult;
      TaskDialog taskDialog;

      repairMode = result.RepairMode;

      // Task dialogs need Vista or later (as in MessageWindow); elsewhere the same question is asked in a message box
      if (!OS.IsVistaOrGreater)
      {
        // The message box buttons match the task dialog buttons below: AllowClose gives
        // Yes/No/Cancel, NoClose gives Yes/No, and any other mode gives OK/Cancel.
        return TaskDialog.ConvertFromDialogResult(MessageWindow.Show(result.ErrorText, result.ErrorInstructionText, Application.ProductName, repairMode == RepairMode.AllowClose ? MessageBoxButtons.YesNoCancel : repairMode == RepairMode.NoClose ? MessageBoxButtons.YesNo : MessageBoxButtons.OKCancel, MessageBoxIcon.Warning));
      }

      taskDialog = new TaskDialog
      {
        Caption = Application.ProductName,
        Text = result.ErrorInstructionText,
        InstructionText = result.ErrorText
      };

      switch (repairMode)
      {
        case RepairMode.AllowClose:
          taskDialog.Buttons = TaskDialogButtons.Yes | TaskDialogButtons.No | TaskDialogButtons.Cancel;
          taskDialog.Icon = TaskDialogIcon.Information;
          break;
        case RepairMode.NoClose:
          taskDialog.Buttons = TaskDialogButtons.Yes | TaskDialogButtons.No;
          taskDialog.Icon = TaskDialogIcon.Warning;
          break;
        case RepairMode.ForceClose:
          taskDialog.Buttons = TaskDialogButtons.Ok | TaskDialogButtons.Cancel;
          taskDialog.Icon = TaskDialogIcon.Warning;
          break;
      }

      // When a help link is present, a "Learn More" anchor is appended to the body text, and
      // clicking it opens the URL through the help system.
      if (!string.IsNullOrEmpty(result.HelpLink))
      {
        taskDialog.EnableHyperlinks = true;
        taskDialog.Text += string.Format(Environment.NewLine + "<a href=\"{0}\">Learn More</a>", result.HelpLink);
        taskDialog.HyperlinkClick += HandleHyperlinkClick;
      }

      taskDialogResult = taskDialog.Show();

      taskDialog.HyperlinkClick -= HandleHyperlinkClick;

      return taskDialogResult;
    }

    #endregion Static Methods
  }
}
