using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Provides information about the certificate, policy errors and certificate chain for a failed request.
  /// </summary>
  /// <seealso cref="UriEventArgs" />
  public class CertificateErrorEventArgs : UriEventArgs
  {
    #region Fields

    /// <summary>
    /// The parameterless constructor leaves these unset: the certificate and chain stay null and
    /// the errors value is zero.
    /// </summary>
    private readonly X509Certificate _certificate;

    private readonly X509Chain _chain;

    private readonly SslPolicyErrors _sslPolicyErrors;

    /// <summary>
    /// Starts false, so a failure nobody marks as handled keeps its default outcome.
    /// </summary>
    private bool _handled;

    #endregion

    #region Properties

    /// <summary>
    /// Gets a value indicating whether this <see cref="CertificateErrorEventArgs"/> is handled.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this object is handled; otherwise, <c>false</c>.
    /// </value>
    public bool Handled
    {
      get
      {
        return this._handled;
      }
      set
      {
        this._handled = value;
      }
    }
    #endregion
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CertificateErrorEventArgs"/> class.
    /// </summary>
    /// <param name="uri">The URI that encountered the error.</param>
    /// <param name="certificate">The certificate that failed validation.</param>
    /// <param name="chain">The certificate chain that failed validation.</param>
    /// <param name="sslPolicyErrors">The policy errors that occurred during validation.</param>
    public CertificateErrorEventArgs(Uri uri, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            : base(uri)
    {
      // The certificate, chain and errors are stored as passed, with no null checks or copies.
      // Handlers see the same objects the validation call received.
      this._certificate = certificate;
      this._chain = chain;
      this._sslPolicyErrors = sslPolicyErrors;
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="CertificateErrorEventArgs"/> class from being created.
    /// </summary>
    protected CertificateErrorEventArgs()
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the certificate that failed validation.
    /// </summary>
    public X509Certificate Certificate
            => this._certificate;

    /// <summary>
    /// Gets the certificate chain that failed validation.
    /// </summary>
    public X509Chain Chain
            => this._chain;

    /// <summary>
    /// Gets the policy errors that occured during validation.
    /// </summary>
    public SslPolicyErrors SslPolicyErrors
            => this._sslPolicyErrors;
    #endregion
  }
}
