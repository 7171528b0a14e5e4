using System;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class FormEventArgs : EventArgs
  {
    #region Constructors

    public FormEventArgs(Form form)
    {
      this.Form = form;
    }

    #endregion Constructors

    #region Properties

    public Form Form { get; }

    #endregion Properties
  }
}
