/*
 * Builds option pages from WebCrawlerProject property names. The constructor uses reflection on
 * each property's type to pick an editor control, and lays the editors out in a two-column table.
 * ReadSettings and WriteSettings then walk the same names and editors by index to move values
 * between the controls and this.Settings. Derived pages only pass property names to the base
 * constructor. ProxySettingsEditor instead shows the project's proxy object in a property grid.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Design
{
  /// <summary>
  /// Option page editing a few project properties: a check box per bool, a number box per int, a text box per string.
  /// </summary>
  public abstract class PropertySettingsEditor : BaseSettingsEditor
  {
    #region Fields

    private readonly string[] _names;

    /// <summary>
    /// Parallel to _names: _editors[i] edits the property named _names[i], and both ReadSettings
    /// and WriteSettings rely on that pairing.
    /// </summary>
    private readonly Control[] _editors;

    #endregion

    #region Constructors

    protected PropertySettingsEditor(params string[] names)
    {
      TableLayoutPanel table;

      _names = names;
      _editors = new Control[names.Length];
      table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };

      for (int i = 0; i < names.Length; i++)
      {
        Type type;
        Control editor;

        // GetProperty returns null for an unknown name, so a misspelt name throws
        // NullReferenceException here; passing nameof from derived pages keeps the names valid.
        type = typeof(WebCrawlerProject).GetProperty(names[i]).PropertyType;
        // A bool gets a check box that carries its own caption. An int gets a number box whose
        // Maximum is raised from the default 100 to int.MaxValue. Any other type gets a text box.
        editor = type == typeof(bool) ? new CheckBox { Text = names[i], AutoSize = true } : type == typeof(int) ? new NumericUpDown { Maximum = int.MaxValue } : (Control)new TextBox { Width = 300 };
        _editors[i] = editor;

        // Check boxes show their caption themselves, so only the other editors get a label in
        // column 0; using row i for both keeps each label beside its editor.
        if (type != typeof(bool))
        {
          table.Controls.Add(new Label { Text = names[i], AutoSize = true }, 0, i);
        }

        table.Controls.Add(editor, 1, i);
      }

      this.Controls.Add(table);
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      for (int i = 0; i < _names.Length; i++)
      {
        object value;

        value = typeof(WebCrawlerProject).GetProperty(_names[i]).GetValue(this.Settings);

        switch (_editors[i])
        {
          case CheckBox checkBox:
            checkBox.Checked = (bool)value;
            break;
          case NumericUpDown number:
            // Minimum keeps its default of 0, so a negative property value makes this assignment
            // throw ArgumentOutOfRangeException.
            number.Value = (int)value;
            break;
          default:
            // The cast requires every property that is neither bool nor int to be a string; any
            // other type throws InvalidCastException here.
            _editors[i].Text = (string)value;
            break;
        }
      }

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      for (int i = 0; i < _names.Length; i++)
      {
        PropertyInfo property;

        property = typeof(WebCrawlerProject).GetProperty(_names[i]);

        switch (_editors[i])
        {
          case CheckBox checkBox:
            property.SetValue(this.Settings, checkBox.Checked);
            break;
          case NumericUpDown number:
            // Value is a decimal, and SetValue on an int property throws ArgumentException for a
            // decimal, so the value is cast back to int first.
            property.SetValue(this.Settings, (int)number.Value);
            break;
          default:
            property.SetValue(this.Settings, _editors[i].Text);
            break;
        }
      }

      base.WriteSettings();
    }

    #endregion
  }

  /// <summary>Accept and Accept-Language headers sent with each request.</summary>
  public class AcceptHeaderSettingsEditor : PropertySettingsEditor
  {
    public AcceptHeaderSettingsEditor()
      : base(nameof(WebCrawlerProject.AcceptContentTypes), nameof(WebCrawlerProject.AcceptLanguage))
    {
    }
  }

  /// <summary>Query string handling of addresses.</summary>
  public class QueryStringOptionsPage : PropertySettingsEditor
  {
    public QueryStringOptionsPage()
      : base(nameof(WebCrawlerProject.StripQueryString), nameof(WebCrawlerProject.UseQueryStringInLocalFileName))
    {
    }
  }

  /// <summary>How long a redirect chain may be.</summary>
  public class RedirectsOptionPage : PropertySettingsEditor
  {
    public RedirectsOptionPage()
      : base(nameof(WebCrawlerProject.MaximumRedirectChainLinks))
    {
    }
  }

  /// <summary>The user agent the crawler identifies itself with.</summary>
  public class UserAgentEditor : PropertySettingsEditor
  {
    public UserAgentEditor()
      : base(nameof(WebCrawlerProject.UseDefaultUserAgent), nameof(WebCrawlerProject.UserAgent))
    {
    }
  }

  /// <summary>The proxy server of the project, edited in a property grid.</summary>
  public class ProxySettingsEditor : BaseSettingsEditor
  {
    #region Fields

    private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

    #endregion

    #region Constructors

    public ProxySettingsEditor()
    {
      this.Controls.Add(_grid);
    }

    #endregion

    #region Methods

    /// <summary>
    /// No WriteSettings override: the property grid writes its edits straight into the object held
    /// in SelectedObject.
    /// </summary>
    public override void ReadSettings()
    {
      _grid.SelectedObject = this.Settings.Proxy;

      base.ReadSettings();
    }

    #endregion
  }
}
