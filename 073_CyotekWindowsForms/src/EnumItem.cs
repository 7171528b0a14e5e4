namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Used by the EnumCheckedListBox control
  /// </summary>
  internal class EnumItem
  {
    #region Private Fields

    private string _text;

    private int _value;

    #endregion Private Fields

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumItem"/> class.
    /// </summary>
    public EnumItem(int value, string text)
    {
      this.FlagValue = value;
      this.Text = text;
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    /// <value>The text.</value>
    public string Text
    {
      get { return this._text; }
      set { this._text = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the enumeration contains a single flag (rather than a list of flags)
    /// </summary>
    /// <value><see langword="true"/> if FlagValue contains a single flag; otherwise, <see langword="false"/>.</value>
    public bool IsSingleFlag
    {
      // Clearing the lowest set bit tests for a power of two. For example, 4 gives 4 & 3 = 0,
      // true, and 6 gives 6 & 5 = 4, false. Zero also counts as a single flag here.
      get { return (this.FlagValue & (this.FlagValue - 1)) == 0; }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    public int FlagValue
    {
      get { return this._value; }
      set { this._value = value; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Determines if this is a single flag that is included in the other value
    /// </summary>
    /// <param name="other">The other value to test</param>
    /// <returns><see langword="true"/> if this instance is a single flag contained in the other flags; otherwise, <see langword="false"/>.</returns>
    public bool IsSingleFlagIncludedIn(EnumItem other)
    {
      bool result;

      if (this.IsSingleFlag)
      {
        // True only when every bit of this flag is also set in the other value. A zero FlagValue
        // always counts as included.
        result = (this.FlagValue & other.FlagValue) == this.FlagValue;
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      return _text;
    }

    #endregion Public Methods
  }
}
