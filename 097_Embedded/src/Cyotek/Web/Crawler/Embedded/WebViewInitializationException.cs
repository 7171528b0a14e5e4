using System;

namespace Cyotek.Web.Crawler.Embedded
{
  /// <summary>
  /// This exception is thrown when the web browser encounters an error during initialization.
  /// </summary>
  public class WebViewInitializationException : Exception
  {
    #region Constructors

    /// <summary>
    /// Creates a new instance of the WebViewInitializationException class.
    /// </summary>
    public WebViewInitializationException()
    {
    }

    /// <summary>
    /// Creates a new instance of the WebViewInitializationException class with a specific message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public WebViewInitializationException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Creates a new instance of the WebViewInitializationException class with a specific message and an inner exception that is a cause of this exception.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    /// <param name="innerException">An exception that is the cause of the current exception.</param>
    public WebViewInitializationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    #endregion Constructors
  }
}
