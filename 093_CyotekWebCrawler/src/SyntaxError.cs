using System;
using Cyotek.Security.Cryptography;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Represents a syntax error that occurred during parsing of a document.
  /// </summary>
  public class SyntaxError : IEquatable<SyntaxError>
  {
    #region Fields

    private string _errorMessage;

    private int _lineNumber;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SyntaxError"/> class.
    /// </summary>
    /// <param name="lineNumber">The line number.</param>
    /// <param name="errorMessage">The error message.</param>
    public SyntaxError(int lineNumber, string errorMessage)
    {
      _lineNumber = lineNumber;
      _errorMessage = errorMessage;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SyntaxError"/> class.
    /// </summary>
    protected SyntaxError()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// The setters are protected so only derived types can change an error after it is built.
    /// </summary>
    public string ErrorMessage
    {
      get => _errorMessage;
      protected set => _errorMessage = value;
    }

    public int LineNumber
    {
      get => _lineNumber;
      protected set => _lineNumber = value;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise <c>false</c>.</returns>
    public bool Equals(SyntaxError other)
    {
      // Equal when the line number and the message match. Messages are compared by ordinal value.
      return other != null && other._lineNumber == this._lineNumber && other._errorMessage == this._errorMessage;
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as SyntaxError);
    }

    public override int GetHashCode()
    {
      // Built from the same two fields as Equals, so equal errors always share a hash.
      return Hash.HashObject(Hash.HashValue(17, _lineNumber), _errorMessage);
    }

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="string" /> that represents this instance.</returns>
    public override string ToString()
    {
      // The layout of the text comes from the resource string, which receives the line number and
      // the message in that order.
      return string.Format(Resources.SyntaxError_ToString, this._lineNumber, this._errorMessage);
    }

    #endregion
  }
}
