/*
 * Plain data holders that describe which HTML elements to pick out and which of their attributes
 * to read. An HtmlElementExpression pairs an expression string with an array of
 * HtmlAttributeExpression entries and the name of the attribute used as a title. Its constructors
 * chain down to one full constructor, which fills in defaults.
 */
using Cyotek.Web.Crawler.Dom;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// One attribute to read from a matched element, with an optional pattern and settings for how
  /// its value is split.
  /// </summary>
  public sealed class HtmlAttributeExpression
  {
    # region Fields

    private bool _multiline;
    private string _name;
    private string _pattern;
    /// <summary>
    /// Characters used to split the attribute value; null unless set.
    /// </summary>
    private char[] _valueSeparators;

    #endregion

    # region Constructors

    public HtmlAttributeExpression()
    {
    }

    /// <summary>
    /// Leaves Pattern null, so the attribute has no pattern.
    /// </summary>
    public HtmlAttributeExpression(string name)
      : this(name, null)
    {
    }

    public HtmlAttributeExpression(string name, string pattern)
    {
      this.Name = name;
      this.Pattern = pattern;
    }

    #endregion

    # region Properties

    public bool Multiline
    {
      get { return this._multiline; }
      set { this._multiline = value; }
    }

    public string Name
    {
      get { return this._name; }
      set { this._name = value; }
    }

    public string Pattern
    {
      get { return this._pattern; }
      set { this._pattern = value; }
    }

    public char[] ValueSeparators
    {
      get { return this._valueSeparators; }
      set { this._valueSeparators = value; }
    }

    #endregion
  }

  public sealed class HtmlElementExpression
  {
    #region Fields

    private string _alternateCrawlType;
    private HtmlAttributeExpression[] _attributes;
    private string _expression;
    private string _titleAttribute;

    #endregion

    # region Constructors

    public HtmlElementExpression()
    {
    }

    /// <summary>
    /// An expression with no attributes gets the shared empty array instead of null.
    /// </summary>
    public HtmlElementExpression(string expression)
      : this(expression, Collections.EmptyArray<HtmlAttributeExpression>.Empty)
    {
    }

    /// <summary>
    /// Wraps one attribute name into a single-entry array; that entry has no pattern.
    /// </summary>
    public HtmlElementExpression(string expression, string attribute)
      : this(expression, new HtmlAttributeExpression(attribute))
    {
    }

    public HtmlElementExpression(string expression, HtmlAttributeExpression attribute)
      : this(expression, new[] { attribute }, null)
    {
    }

    public HtmlElementExpression(string expression, HtmlAttributeExpression[] attributes)
      : this(expression, attributes, null)
    {
    }

    /// <summary>
    /// All the other parameterised constructors end here, so the defaults below apply to every
    /// instance built with arguments. The parameterless constructor leaves Attributes and
    /// TitleAttribute null.
    /// </summary>
    public HtmlElementExpression(string expression, HtmlAttributeExpression[] attributes, string titleAttribute)
      : this()
    {
      // A null or empty title attribute falls back to "title". For example, passing "" gives
      // TitleAttribute "title".
      if (string.IsNullOrEmpty(titleAttribute))
      {
        titleAttribute = "title";
      }

      this.Expression = expression;
      // A null array becomes the shared empty array, so code that reads Attributes from this
      // constructor can iterate without a null check.
      this.Attributes = attributes ?? Collections.EmptyArray<HtmlAttributeExpression>.Empty;
      this.TitleAttribute = titleAttribute;
    }

    #endregion

    # region Properties

    public string AlternateCrawlType
    {
      get { return this._alternateCrawlType; }
      set { this._alternateCrawlType = value; }
    }

    public HtmlAttributeExpression[] Attributes
    {
      get { return this._attributes; }
      set { this._attributes = value; }
    }

    public string Expression
    {
      get { return this._expression; }
      set { this._expression = value; }
    }

    public string TitleAttribute
    {
      get { return this._titleAttribute; }
      set { this._titleAttribute = value; }
    }

    #endregion
  }
}
