/*
 * Base user control for wizard pages. It gives derived pages error and warning message boxes,
 * optionally translated, plus two overridable hooks, OnInitialize and OnMoveNext. The hooks are
 * reached only through the internal Invoke methods, so only code in this assembly triggers them.
 * Their WizardPageEventArgs derives from CancelEventArgs, which lets a page set Cancel.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.ImportExport
{
#pragma warning disable S3881
  public class WizardPage : UserControl
#pragma warning restore S3881
  {
    #region Constructors

    public WizardPage()
    {
    }

    #endregion Constructors

    #region Instance Methods

    protected void Error(Control control, string message)
    {
      this.ShowMessage(control, message, MessageBoxIcon.Error);
    }

    protected virtual void OnInitialize(WizardPageEventArgs e) { }

    protected virtual void OnMoveNext(WizardPageEventArgs e) { }

    protected void TranslatedError(Control control, string message)
    {
      this.Error(control, TranslationProvider.Translate(message));
    }

    protected void TranslatedWarn(Control control, string message)
    {
      this.Warn(control, TranslationProvider.Translate(message));
    }

    protected void Warn(Control control, string message)
    {
      this.ShowMessage(control, message, MessageBoxIcon.Warning);
    }

    internal void InvokeInitialize(WizardPageEventArgs e)
    {
      this.OnInitialize(e);
    }

    internal void InvokeMoveNext(WizardPageEventArgs e)
    {
      this.OnMoveNext(e);
    }

    /// <summary>
    /// The caption is the hosting form's text, or the product name when the page is not on a form.
    /// Afterwards, focus moves to the given control if it can take it.
    /// </summary>
    private void ShowMessage(Control ctl, string message, MessageBoxIcon icon)
    {
      string text;
      System.Windows.Forms.Form form;

      text = message;
      form = this.FindForm();
      MessageBox.Show(text, form?.Text ?? Application.ProductName, MessageBoxButtons.OK, icon);

      if (ctl.CanFocus)
      {
        ctl.Focus();
      }
    }

    #endregion Instance Methods
  }
}
