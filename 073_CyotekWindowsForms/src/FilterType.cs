namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the various types of operator a filter can be
  /// </summary>
  public enum FilterType
  {
    /// <summary>No filter is applied.</summary>
    None,
    /// <summary>The field contains the filter text.</summary>
    Contains,
    /// <summary>The field does not contain the filter text.</summary>
    DoesNotContain,
    /// <summary>The filter text matches the field value exactly.</summary>
    Equals,
    /// <summary>The filter text does not match the field value.</summary>
    NotEqual,
    /// <summary>The field value starts with the filter text.</summary>
    BeginsWith,
    /// <summary>The field value ends with the filter text.</summary>
    EndsWith,
    /// <summary>The field value is greater than the filter text.</summary>
    Greater,
    /// <summary>The field value is greater than or equal to the filter text.</summary>
    GreaterEqual,
    /// <summary>The field value is less than the filter text.</summary>
    Less,
    /// <summary>The field value is less than or equal to the filter text.</summary>
    LessEqual,
    /// <summary>The field value is between the filter text segments.</summary>
    Between,
    /// <summary>The field value is not between the filter text segments.</summary>
    NotBetween,
    /// <summary>The field value is empty.</summary>
    Empty,
    /// <summary>The field value is not empty.</summary>
    NotEmpty
  }
}
