/*
 * Carries the target URI, authentication type and realm of a challenge, and lets a handler supply
 * credentials or set the inherited Cancel flag. Uri, Type and Realm can be changed after
 * construction only by subclasses.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public class AuthenticationEventArgs : CancelEventArgs
  {
    #region Fields

    private AuthenticationCredential _credentials;

    private string _realm;

    private string _type;

    private Uri _uri;

    #endregion

    #region Constructors

    public AuthenticationEventArgs()
    {
    }

    public AuthenticationEventArgs(Uri uri, string type, string realm)
      : this()
    {
      this.Uri = uri;
      this.Type = type;
      this.Realm = realm;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The only property a handler can set; it stays null unless assigned.
    /// </summary>
    public AuthenticationCredential Credentials
    {
      get => _credentials;
      set => _credentials = value;
    }

    public string Realm
    {
      get => _realm;
      protected set => _realm = value;
    }

    public string Type
    {
      get => _type;
      protected set => _type = value;
    }

    public Uri Uri
    {
      get => _uri;
      protected set => _uri = value;
    }

    #endregion
  }
}
