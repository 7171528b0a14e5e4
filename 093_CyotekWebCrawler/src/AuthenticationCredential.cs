using System;
using System.Diagnostics.CodeAnalysis;
using Cyotek.Security.Cryptography;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Defines an authentication credential instance.
  /// </summary>
  /// <seealso cref="Cyotek.PropertyNotificationObject" />
  /// <seealso cref="System.ICloneable" />
  /// <seealso cref="System.IEquatable{Cyotek.Web.Crawler.AuthenticationCredential}" />
  [Serializable]
  public class AuthenticationCredential : PropertyNotificationObject, ICloneable, IEquatable<AuthenticationCredential>
  {
    #region Fields

    /// <summary>
    /// A new GUID is created for every constructed instance, so two credentials built from
    /// identical values are never equal.
    /// </summary>
    private readonly Guid _token;

    private string _password;

    private string _uri;

    private string _userName;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthenticationCredential"/> class.
    /// </summary>
    public AuthenticationCredential()
    {
      // The other constructors chain here so that every instance gets its own token.
      _token = Guid.NewGuid();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthenticationCredential" /> class.
    /// </summary>
    public AuthenticationCredential(string userName, string password)
      : this(userName, password, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthenticationCredential"/> class.
    /// </summary>
    public AuthenticationCredential(string userName, string password, string uri)
      : this()
    {
      _uri = uri;
      _userName = userName;
      _password = password;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the password.
    /// </summary>
    /// <value>The password.</value>
    public string Password
    {
      get => _password;
      set => this.UpdateAssignment(ref _password, value, nameof(this.Password));
    }

    /// <summary>
    /// Gets or sets the URI.
    /// </summary>
    /// <value>The URI.</value>
    public string Uri
    {
      get => _uri;
      set => this.UpdateAssignment(ref _uri, value, nameof(this.Uri));
    }

    /// <summary>
    /// Gets or sets the name of the user.
    /// </summary>
    /// <value>The name of the user.</value>
    public string UserName
    {
      get => _userName;
      set => this.UpdateAssignment(ref _userName, value, nameof(this.UserName));
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Creates a new instance of the <see cref="AuthenticationCredential"/> class.
    /// </summary>
    /// <returns>The new instance.</returns>
    public AuthenticationCredential Clone()
    {
      // MemberwiseClone copies the token, so a clone equals its original until one of its
      // properties is changed.
      return (AuthenticationCredential)this.MemberwiseClone();
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      // Requires the exact same runtime type, so a derived instance never equals a base one
      // through this overload.
      return obj != null && obj.GetType() == this.GetType() && this.Equals((AuthenticationCredential)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
      // Only the read-only token is hashed, so the hash stays stable while the user name, password
      // or URI change. It stays consistent with Equals because equal credentials share a token.
      return Hash.HashObject(17, this._token);
    }

    #endregion

    #region Interface Implementations

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    /// <summary>
    /// Determines whether the specified <see cref="AuthenticationCredential"/> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="AuthenticationCredential"/> to compare.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="AuthenticationCredential"/> is equal to this instance; otherwise <c>false</c>.
    /// </returns>
    public bool Equals(AuthenticationCredential other)
    {
      // All of the token, URI, password and user name must match, compared by ordinal value.
      return other != null &&
             this._token == other._token &&
             this.Uri == other.Uri &&
             this.Password == other.Password &&
             this.UserName == other.UserName;
    }

    #endregion
  }
}
