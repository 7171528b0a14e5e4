using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Shows an error icon with a message beside a control that fails validation.
  /// </summary>
  public class ErrorProvider : System.Windows.Forms.ErrorProvider
  {
    #region Constructors

    public ErrorProvider()
    {
    }

    public ErrorProvider(IContainer container)
      : base(container)
    {
    }

    #endregion

    #region Methods

    public void ClearError(Control control)
    {
      this.SetError(control, string.Empty);
    }

    #endregion
  }
}
