/*
 * Holds one pair of strings, a display text and a value. Both can be set after construction and
 * both may be null, so the pair can serve as an item of a list-backed string setting.
 */
namespace Cyotek.Windows.Forms.IndirectUi
{
  public class StringItemEntry
  {
    #region Fields

    private string text;

    private string value;

    #endregion

    #region Public Constructors

    public StringItemEntry()
    {
    }

    public StringItemEntry(string text, string value) : this()
    {
      this.text = text;
      this.value = value;
    }

    #endregion

    #region Public Properties

    public string Text
    {
      get { return this.text; }
      set { this.text = value; }
    }

    public string Value
    {
      get { return this.value; }
      set { this.value = value; }
    }

    #endregion
  }
}
