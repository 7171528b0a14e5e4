using System.Globalization;

namespace Cyotek.Spriter.Addin.OptiPNG
{
  /// <summary>
  /// The add-in's settings inside a project: values of the project's add-in settings, each stored under
  /// "&lt;add-in name&gt;.&lt;setting name&gt;" as invariant text, so they are saved with the project.
  /// </summary>
  internal sealed class AddinSettingsKey
  {
    #region Fields

    private readonly string _name;

    private readonly AddinSettings _settings;

    #endregion

    #region Constructors

    public AddinSettingsKey(AddinSettings settings, string name)
    {
      _settings = settings;
      _name = name;
    }

    #endregion

    #region Methods

    public bool GetBoolean(string valueName)
    {
      return bool.TryParse(this.GetString(valueName), out bool value) && value;
    }

    public int GetInt(string valueName, int defaultValue)
    {
      return int.TryParse(this.GetString(valueName), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
    }

    public string GetString(string valueName)
    {
      return _settings.TryGetValue(_name + "." + valueName, out string value) ? value : null;
    }

    public void SaveSetting(string valueName, object value)
    {
      _settings[_name + "." + valueName] = System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
