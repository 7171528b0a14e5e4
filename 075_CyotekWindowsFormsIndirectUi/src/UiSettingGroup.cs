/*
 * One group of settings on a page: name, caption, image, help topic, label position and its
 * settings. By default labels sit on the left and the name is empty.
 */
using System.Drawing;

namespace Cyotek.Windows.Forms.IndirectUi
{
  /// <summary>
  /// A titled group of settings on a settings page; a group without text shows no header.
  /// </summary>
  public class UiSettingGroup
  {
    #region Fields

    private UiSettingCollection _settings = new UiSettingCollection();

    #endregion Fields

    #region Constructors

    public UiSettingGroup()
    {
      this.Name = string.Empty;
      this.LabelPosition = LabelPosition.Left;
    }

    public UiSettingGroup(string name, string text)
      : this()
    {
      this.Name = name;
      this.Text = text;
    }

    /// <summary>
    /// The text doubles as the name, which is the key UiSettingGroupCollection files the group
    /// under.
    /// </summary>
    public UiSettingGroup(string text, Image image)
      : this(text, text)
    {
      this.Image = image;
    }

    #endregion Constructors

    #region Properties

    public string HelpTopic { get; set; }

    public Image Image { get; set; }

    public LabelPosition LabelPosition { get; set; }

    public string Name { get; set; }

    public UiSettingCollection Settings
    {
      get { return _settings; }
      // Null becomes an empty collection, so Settings is never null.
      set { _settings = value ?? new UiSettingCollection(); }
    }

    public string Text { get; set; }

    #endregion Properties
  }
}
