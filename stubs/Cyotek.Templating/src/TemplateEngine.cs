// Stand-in for the Cyotek templating engine (Cyotek.Templating.Engine): runs a Lava (Liquid) template
// over a set of named values through DotLiquid; plain objects are read by their public properties.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DotLiquid;
using DotLiquid.NamingConventions;

namespace Cyotek.Templating.Engine
{
  public sealed class TemplateEngine
  {
    #region Properties

    public TemplateLanguage Language { get; set; }

    public IDictionary<string, object> Properties { get; set; }

    public bool Strict { get; set; }

    public string Text { get; set; }

    #endregion

    #region Methods

    public static bool IsTemplate(string text)
    {
      return !string.IsNullOrEmpty(text) && (text.Contains("{{") || text.Contains("{%"));
    }

    public static void RegisterGlobals(TemplateEngine engine)
    {
      // Lava names members as they are declared (RgbList, Red), not in Ruby style
      Template.NamingConvention = new CSharpNamingConvention();
    }

    public string Run()
    {
      Template template;
      Hash values;

      template = Template.Parse(this.Text ?? string.Empty);
      values = new Hash();

      if (this.Properties != null)
      {
        foreach (KeyValuePair<string, object> pair in this.Properties)
        {
          values[pair.Key] = ToLiquid(pair.Value);
        }
      }

      return template.Render(new RenderParameters(System.Globalization.CultureInfo.InvariantCulture)
                             {
                               LocalVariables = values,
                               ErrorsOutputMode = this.Strict ? ErrorsOutputMode.Rethrow : ErrorsOutputMode.Display
                             });
    }

    private static object ToLiquid(object value)
    {
      object result;

      if (value == null || value is string || value is DateTime || value.GetType().IsPrimitive || value is decimal)
      {
        result = value;
      }
      else if (value is IEnumerable items)
      {
        result = items.Cast<object>().Select(ToLiquid).ToList();
      }
      else
      {
        result = Hash.FromAnonymousObject(value);
      }

      return result;
    }

    #endregion
  }
}
