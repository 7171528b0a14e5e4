/*
 * Event data carrying the template a runner is compiling or has compiled; the protected
 * constructor and setter let derived classes supply it differently.
 */
using System;

namespace Cyotek.Slicr
{
  public class TemplateEventArgs : EventArgs
  {
    #region Fields

    private Template _template;

    #endregion

    #region Constructors

    public TemplateEventArgs(Template template)
      : this()
    {
      this.Template = template;
    }

    protected TemplateEventArgs()
    {
    }

    #endregion

    #region Public Properties

    public Template Template
    {
      get { return _template; }
      protected set { _template = value; }
    }

    #endregion
  }
}
