// Stand-in for the Cyotek.RazorHosting library, written from its callers: the base class of compiled templates.

using System;
using System.IO;

namespace Cyotek.RazorHosting.TemplateBase
{
  /// <summary>
  /// Base of a compiled Razor template: Execute writes the output through Write and WriteLiteral.
  /// </summary>
  public abstract class RazorTemplateBase
  {
    #region Properties

    public object Context { get; set; }

    public TextWriter Output { get; set; }

    #endregion

    #region Methods

    public virtual void Execute()
    {
    }

    public virtual void InitializeTemplate(object context, object configurationData)
    {
      this.Context = context;
    }

    public virtual void Write(object value)
    {
      this.WriteLiteral(value);
    }

    /// <summary>
    /// Writes name="value" for an attribute holding code; each value is a Razor tuple of (prefix, value, literal).
    /// </summary>
    public virtual void WriteAttribute(string name, Tuple<string, int> prefix, Tuple<string, int> suffix, params object[] values)
    {
      this.WriteLiteral(prefix.Item1);

      foreach (object value in values)
      {
        object item;

        item = value.GetType().GetProperty("Item2").GetValue(value, null);

        this.WriteLiteral(((Tuple<string, int>)value.GetType().GetProperty("Item1").GetValue(value, null)).Item1);
        this.Write(item.GetType().GetProperty("Item1").GetValue(item, null));
      }

      this.WriteLiteral(suffix.Item1);
    }

    public virtual void WriteLiteral(object value)
    {
      if (value != null)
      {
        this.Output.Write(value);
      }
    }

    #endregion
  }
}
