/*
 * Pairs an enum value with its display text, so list controls show the text through ToString while
 * code reads the typed value back from Value.
 */
namespace Cyotek
{
  internal sealed class EnumListItem<T> where T : struct
  {
    #region Fields

    private readonly T _value;

    private readonly string _text;

    #endregion Fields

    #region Constructors

    public EnumListItem(T value, string text)
    {
      _value = value;
      _text = text;
    }

    /// <summary>
    /// Without explicit text, the enum's description is used.
    /// </summary>
    public EnumListItem(T value)
    : this(value, EnumExtensions.GetEnumDescription(value))
    {
    }

    #endregion Constructors

    #region Properties

    public T Value
    {
      get { return _value; }
    }

    #endregion Properties

    #region Methods

    public override string ToString()
    {
      return _text;
    }

    #endregion Methods
  }
}
