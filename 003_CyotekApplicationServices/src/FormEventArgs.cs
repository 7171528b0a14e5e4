using System;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Contains event information for events which include a <see cref="Form"/>.
  /// </summary>
  public class FormEventArgs : EventArgs
  {
    #region Fields

    private Form _form;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FormEventArgs"/> class.
    /// </summary>
    /// <param name="form">The form.</param>
    public FormEventArgs(Form form)
    {
      // May be null; nothing here checks it.
      this.Form = form;
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="FormEventArgs"/> class from being created.
    /// </summary>
    protected FormEventArgs()
    { }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the form.
    /// </summary>
    public Form Form
    {
      get { return _form; }
      protected set { _form = value; }
    }

    #endregion Properties
  }
}
