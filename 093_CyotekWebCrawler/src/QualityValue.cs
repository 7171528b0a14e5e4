using System;
using System.Globalization;
using Cyotek.Web.Crawler.Diagnostics;

namespace Cyotek.Web.Crawler {
  /// <summary>
  /// Defines a pair of values used by content negotiation fields such as
  /// <c>Accept</c>, <c>Accept-Language</c> and <c>Accept-Charset</c>.
  /// </summary>
  /// <seealso cref="System.IEquatable{T}"/>
  /// <remarks>While the HTTP RFC indicates that the quality value should be up to 3 decimal
  /// values, this implementation currently only supports a single decimal place. This could
  /// change in the future.</remarks>
  public sealed class QualityValue : IEquatable<QualityValue> {
    #region Instance Fields

    private double _quality;

    private string _value;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="QualityValue"/> class.
    /// </summary>
    public QualityValue() {
      // A quality of 1 matches the HTTP rule that a missing q parameter means full preference.
      this.Quality = 1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="QualityValue"/> class with the specified value and quality.
    /// </summary>
    public QualityValue(string value, double quality) : this() {
      this.Value = value;
      this.Quality = quality;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the quality of the value.
    /// </summary>
    /// <value>
    /// The quality of the value.
    /// </value>
    public double Quality {
      get { return this._quality; }
      set { this._quality = value; }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public string Value {
      get { return this._value; }
      set { this._value = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Parses a quality value into the specified value and quality.
    /// </summary>
    /// <param name="s">A <see cref="string"/> containing the value and, optionally, the quality, to parse.</param>
    /// <returns>
    /// A <see cref="QualityValue"/> containing the result of the quality evaluation.
    /// </returns>
    /// <example>This example demonstrates the Parse method.
    ///   <code>
    /// var qualityString = "*;&#160;q=0.3";
    /// var qualityValue = QualityValue.Parse(qualityString);
    /// 
    /// Console.WriteLine($"{qualityValue.Value} = {qualityValue.Quality:F}");
    ///   </code>
    /// </example>
    public static QualityValue Parse(string s) {
      QualityValue result;

      if (string.IsNullOrEmpty(s)) {
        throw new ArgumentNullException(nameof(s));
      }

      // Only a single item is accepted. A list such as "en, fr;q=0.5" has to be split by the
      // caller first.
      if (s.Contains(',')) {
        // not entirely sure of the IE behaviour here, but might as well error out like other browsers
        throw new FormatException(SR.QualityMultiValueString);
      }

      var offset = s.IndexOf(';');

      if (offset == -1) {
        result = new QualityValue(s, 1);
      } else {
        var qualityText = s.Substring(offset + 1);
        string value;
        double quality;

        // okay, this could be done a lot cleaner by using a master regex that captures the whole thing
        // but what is this, 2003?

        if (qualityText.Length < 3 || qualityText[0] != 'q' && qualityText[1] != '=') {
          throw new FormatException(SR.QualityInvalidFormat);
        }

        // The value is not trimmed, so "en ;q=0.5" gives "en " with a trailing space.
        value = s.Substring(0, offset);
        // The invariant culture makes "0.5" parse the same under any locale. For example,
        // "en;q=0.5" gives Value "en" and Quality 0.5. Text that is not a number throws
        // FormatException.
        quality = double.Parse(qualityText.Substring(2), CultureInfo.InvariantCulture);

        result = new QualityValue(value, quality);
      }

      return result;
    }

    /// <summary>
    /// Attempts to parse a quality value into the specified value and quality.
    /// </summary>
    /// <param name="s">A <see cref="string"/> containing the value and, optionally, the quality, to parse.</param>
    /// <param name="value">A <see cref="QualityValue"/> containing the result of the quality evaluation.</param>
    /// <returns>
    /// A <see cref="bool"/> value indicating if the conversion succeeded or not.
    /// </returns>
    /// <example>This example demonstrates the TryParse method.
    ///   <code>
    /// var qualityString = "*;&#160;q=0.3";
    /// 
    /// if (QualityValue.TryParse(qualityString, out var qualityValue))
    /// {
    ///   Console.WriteLine($"{qualityValue.Value} = {qualityValue.Quality:F}");
    /// }
    ///   </code>
    /// </example>
    public static bool TryParse(string s, out QualityValue value) {
      bool result;

      // Null or empty input returns false without throwing. Any exception from Parse is also
      // turned into false with a null result.
      if (!string.IsNullOrEmpty(s)) {
        try {
          value = QualityValue.Parse(s);

          result = true;
        } catch {
          result = false;
          value = null;
        }
      } else {
        result = false;
        value = null;
      }

      return result;
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/>, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj) {
      return obj is QualityValue other && this.Equals(other);
    }

    /// <inheritdoc />
    public bool Equals(QualityValue other) {
      if (other is null) {
        return false;
      }

      // A tolerance of double.Epsilon amounts to exact equality. Values are compared ordinally and
      // case-sensitively.
      return ReferenceEquals(this, other) || string.Equals(this._value, other._value) && Math.Abs(this._quality - other._quality) < double.Epsilon;
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode() {
      unchecked {
        var hashCode = _value != null ? _value.GetHashCode() : 0;
        // Multiplying by 397 spreads the value's hash before the quality is mixed in. The
        // unchecked block lets overflow wrap instead of throwing.
        hashCode = hashCode * 397 ^ _quality.GetHashCode();
        return hashCode;
      }
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="string"/> that represents this instance.
    /// </returns>
    public override string ToString() {
      // A quality of 1 is left out because it is the default. Other qualities are rounded to one
      // decimal place, so ("x", 0.333) becomes "x;q=0.3".
      return !(Math.Abs(1 - this.Quality) < double.Epsilon) ? this.Value + ";q=" + this.Quality.ToString("F1", CultureInfo.InvariantCulture) : this.Value;
    }

    #endregion
  }
}
