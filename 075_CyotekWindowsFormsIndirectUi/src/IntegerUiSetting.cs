/*
 * Integer setting built on RangedUiSetting<int>, with constructors that set name, value, range and
 * label in one call.
 */
using System;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class IntegerUiSetting : RangedUiSetting<int>
  {
    #region Constructors

    /// <summary>
    /// Starts from the full int range, so an instance created without bounds is not narrowed.
    /// </summary>
    public IntegerUiSetting()
    {
      this.Minimum = int.MinValue;
      this.Maximum = int.MaxValue;
    }

    public IntegerUiSetting(string name, int defaultValue, int minimum, int maximum) : this(name, defaultValue, minimum, maximum, name)
    {
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so Value is assigned while the range is still
    /// int.MinValue to int.MaxValue and the given bounds follow; the four-argument form passes name
    /// as label, e.g. ("size", 5, 0, 10) sets Text to "size".
    /// </summary>
    public IntegerUiSetting(string name, int defaultValue, int minimum, int maximum, string label) : this()
    {
      this.Name = name;
      this.Value = defaultValue;
      this.Minimum = minimum;
      this.Maximum = maximum;
      this.Text = label;
    }

    public override Type EditorType
    {
      get { return typeof(Editors.IntegerSettingEditor<IntegerUiSetting>); }
    }

    #endregion
  }
}
