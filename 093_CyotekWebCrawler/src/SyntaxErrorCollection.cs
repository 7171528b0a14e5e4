using System.Text;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Represents a collection of <see cref="SyntaxError"/> instances.
  /// </summary>
  public class SyntaxErrorCollection : Collection<SyntaxError>
  {
    #region Public Methods

    /// <summary>
    /// Creates the error, stores it and returns it to the caller.
    /// </summary>
    public SyntaxError Add(int lineNumber, string errorMessage)
    {
      SyntaxError item;

      item = new SyntaxError(lineNumber, errorMessage);

      this.Add(item);

      return item;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      StringBuilder builder;

      builder = new StringBuilder();
      for (int i = 0; i < this.Count; i++)
      {
        if (i > 0)
        {
          // Errors are separated by line breaks with none after the last one. An empty collection
          // gives an empty string.
          builder.AppendLine();
        }

        builder.Append(this[i].ToString());
      }

      return builder.ToString();
    }

    #endregion
  }
}
