/*
 * Event data carrying one template; the protected constructor and protected setter let derived
 * classes supply the template later.
 */
using System;

namespace Cyotek.ApplicationServices.ResourceManager
{
  public class TemplateEventArgs : EventArgs
  {
    private Template template;

    public TemplateEventArgs(Template template)
      : this()
    {
      this.template = template;
    }

    protected TemplateEventArgs()
    {
    }

    public Cyotek.ApplicationServices.ResourceManager.Template Template
    {
      get
      {
        return this.template;
      }
      protected set
      {
        this.template = value;
      }
    }
  }
}
