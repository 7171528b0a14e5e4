/*
 * A named options page holding settings groups, with a caption, an image key and a help topic.
 */
namespace Cyotek.Windows.Forms.IndirectUi
{
  /// <summary>
  /// A page of an options dialog, made of settings groups.
  /// </summary>
  public class UiSettingGroupPage
  {
    #region Fields

    private UiSettingGroupCollection _groups = new UiSettingGroupCollection();

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Name stays null; UiSettingGroupPageCollection then keys the page by the empty string.
    /// </summary>
    public UiSettingGroupPage()
    {
    }

    /// <summary>
    /// The name is also used as the caption, with no image key.
    /// </summary>
    public UiSettingGroupPage(string name)
      : this(name, name, null)
    {
    }

    public UiSettingGroupPage(string name, string text, string imageKey)
    {
      this.Name = name;
      this.Text = text;
      this.ImageKey = imageKey;
    }

    #endregion Constructors

    #region Properties

    public UiSettingGroupCollection Groups
    {
      get { return _groups; }
      // Null becomes an empty collection, so Groups can always be enumerated.
      set { _groups = value ?? new UiSettingGroupCollection(); }
    }

    public string HelpTopic { get; set; }

    public string ImageKey { get; set; }

    public string Name { get; set; }

    public string Text { get; set; }

    #endregion Properties
  }
}
