/*
 * Describes a template resource with content, a default extension and a type, each stored through
 * the base UpdateAssignment helper, and copies one template's values into another for cloning.
 */
using System;
using System.ComponentModel;
using Cyotek.ApplicationServices.ResourceManager;

namespace Cyotek.ApplicationServices.ResourceManager
{
  public class Template : ResourceItem
  {
    private string content;
    private string defaultExtension;
    private string type;

    [Category("Data")]
    [DefaultValue(typeof (string), null)]
    public string Content
    {
      set
      {
        this.UpdateAssignment<string>(ref this.content, value, nameof (Content));
      }
      get
      {
        return this.content;
      }
    }

    [Category("Data")]
    [DefaultValue(typeof (string), null)]
    public string DefaultExtension
    {
      set
      {
        this.UpdateAssignment<string>(ref this.defaultExtension, value, nameof (DefaultExtension));
      }
      get
      {
        return this.defaultExtension;
      }
    }

    [Category("System")]
    [DefaultValue(typeof (string), null)]
    public string Type
    {
      set
      {
        this.UpdateAssignment<string>(ref this.type, value, nameof (Type));
      }
      get
      {
        return this.type;
      }
    }

    /// <summary>
    /// Makes a new template and fills it through CopyFrom, so the copy holds the same values but is
    /// a separate object.
    /// </summary>
    public Template Clone()
    {
      Cyotek.ApplicationServices.ResourceManager.Template template = new Cyotek.ApplicationServices.ResourceManager.Template();
      template.CopyFrom(this);
      return template;
    }

    public void CopyFrom(Template item)
    {
      // A null source throws before anything on this template is changed.
      if (item == null)
        throw new ArgumentNullException(nameof (item));
      // Base values are copied first, then the three template fields, each through its own setter.
      base.CopyFrom((ResourceItem) item);
      this.Type = item.Type;
      this.DefaultExtension = item.DefaultExtension;
      this.Content = item.Content;
    }
  }
}
