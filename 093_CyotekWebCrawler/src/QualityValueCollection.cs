using System;
using System.Text;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Represents a collection of quality values.
  /// </summary>
  public class QualityValueCollection : Collection<QualityValue>, IEquatable<QualityValueCollection>
  {
    #region Public Methods

    /// <summary>
    /// Adds a new quality value to this instance.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The added <see cref="QualityValue"/> value</returns>
    public QualityValue Add(string value)
    {
      // Omitting the quality gives the full weight of 1.0.
      return this.Add(value, 1.0d);
    }

    /// <summary>
    /// Adds the specified value to the collection.
    /// </summary>
    public QualityValue Add(string value, double quality)
    {
      // Builds the item, stores it and returns it, so the caller can keep a reference to what was
      // added.
      QualityValue qualityValue;

      qualityValue = new QualityValue(value, quality);

      this.Add(qualityValue);

      return qualityValue;
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as QualityValueCollection);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="QualityValueCollection"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise <c>false</c>.</returns>
    public bool Equals(QualityValueCollection other)
    {
      bool equals;

      if (other != null)
      {
        int count;
        int otherCount;

        otherCount = other.Count;
        count = this.Count;

        if (count == otherCount)
        {
          equals = true;

          // A collection compared with itself is equal once the counts match, so the element walk
          // is skipped.
          if (!object.ReferenceEquals(this, other))
          {
            // Order matters: "a,b" and "b,a" are not equal even though they hold the same items.
            for (int i = 0; equals && i < other.Count; i++)
            {
              if (!this[i].Equals(other[i]))
              {
                equals = false;
              }
            }
          }
        }
        else
        {
          equals = false;
        }
      }
      else
      {
        equals = false;
      }

      return equals;
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
      int hash;
      int count;

      count = this.Count;
      // Seeded with the count and combined in order, so equal collections always get the same
      // hash. The hash changes whenever items are added or removed.
      hash = count.GetHashCode();

      for (int i = 0; i < count; i++)
      {
        hash = (hash * 397) ^ this[i].GetHashCode();
      }

      return hash;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      int count;
      string value;

      count = this.Count;

      if (count > 0)
      {
        StringBuilder builder;

        // Must be paired with ToStringAndRelease below so the cached builder is handed back.
        builder = StringBuilderCache.Acquire(16);

        for (int i = 0; i < count; i++)
        {
          if (i > 0)
          {
            // Items are joined with a bare comma and no space, so two items give
            // "text/html,application/xml;q=0.9".
            builder.Append(',');
          }

          builder.Append(this[i].ToString());
        }

        value = StringBuilderCache.ToStringAndRelease(builder);
      }
      else
      {
        // An empty collection gives an empty string.
        value = string.Empty;
      }

      return value;
    }

    /// <summary>
    /// Parses the specified string into a <see cref="QualityValueCollection"/>.
    /// </summary>
    /// <param name="s">The string to parse.</param>
    /// <returns>A <see cref="QualityValueCollection"/> containing the parsed value.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="s"/> is <c>null</c>.</exception>
    public static QualityValueCollection Parse(string s)
    {
      // An empty string also throws ArgumentNullException, not only null.
      if (string.IsNullOrEmpty(s))
      {
        throw new ArgumentNullException(nameof(s));
      }

      QualityValueCollection values;

      values = new QualityValueCollection();

      // Splits on every comma. "text/html,application/xml;q=0.9" gives the segments "text/html"
      // and "application/xml;q=0.9". Segments are not trimmed here.
      for (int startIndex = 0, splitIndex = 0; splitIndex != -1; startIndex = splitIndex + 1)
      {
        // IndexOf accepts a start equal to the length and returns -1, so a trailing comma ends the
        // loop safely.
        splitIndex = s.IndexOf(',', startIndex);

        if (splitIndex != -1)
        {
          string substring;

          substring = s.Substring(startIndex, splitIndex - startIndex);

          values.Add(QualityValue.Parse(substring));
        }
        else
        {
          // A trailing comma adds no empty item. An empty segment between two commas is still
          // passed to QualityValue.Parse.
          if (startIndex < s.Length)
          {
            string substring;

            substring = s.Substring(startIndex);

            values.Add(QualityValue.Parse(substring));
          }
        }
      }

      return values;
    }

    /// <summary>
    /// Attempts to parse the specified string into a <see cref="QualityValueCollection"/>.
    /// </summary>
    /// <param name="s">The string to parse.</param>
    /// <param name="value">When this method returns, contains the <see cref="QualityValueCollection"/> value of <paramref name="s"/>, if the parse was successful, or the default value if it was not.</param>
    /// <returns><c>true</c> if parsing was successful; otherwise <c>false</c>.</returns>
    public static bool TryParse(string s, out QualityValueCollection value)
    {
      bool success;

      // Null or empty input fails without calling Parse, so no exception is raised and caught for
      // it.
      if (!string.IsNullOrEmpty(s))
      {
        try
        {
          value = Parse(s);
          success = true;
        }
        catch
        {
          success = false;
          value = null;
        }
      }
      else
      {
        success = false;
        value = null;
      }

      return success;
    }

    #endregion
  }
}
