/*
 * Base dialog that gives derived dialogs the host IApplication and its settings. It also offers a
 * helper that reports a validation message and sends focus to the control at fault.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Hosting;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class ApplicationDialog : Dialog
  {
    #region Instance Fields

    private readonly IApplication _application;

    #endregion

    #region Public Constructors

    public ApplicationDialog()
    {
    }

    public ApplicationDialog(IApplication application) : this()
    {
      _application = application;
    }

    #endregion

    #region Protected Properties

    protected IApplication Application
    {
      get { return _application; }
    }

    /// <summary>
    /// Reads through _application, so it needs a dialog built with the IApplication constructor.
    /// The parameterless one leaves that field null.
    /// </summary>
    protected IApplicationSettings Settings
    {
      get { return _application.Settings; }
    }

    #endregion

    #region Protected Methods

    protected void ShowValidationError(Control sourceControl, string message)
    {
      MessageWindow.Show(message, MessageBoxIcon.Exclamation);
      // The message box is shown first either way; focus only moves if the control reports it can
      // take it.
      if (sourceControl.CanFocus)
      {
        sourceControl.Focus();
      }
    }

    #endregion
  }
}
