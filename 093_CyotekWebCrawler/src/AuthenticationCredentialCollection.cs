/*
 * Keeps authentication credentials in an observable collection. The Add overloads build a
 * credential from a user name, password and optional URI, append it and return it to the caller.
 * Clone builds a new collection from each item's own Clone.
 */
using System;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  public class AuthenticationCredentialCollection : ObservableCollection<AuthenticationCredential>, ICloneable
  {
    #region Public Methods

    public AuthenticationCredential Add(string userName, string password)
    {
      // Passes an empty URI when the caller gives none.
      return this.Add(userName, password, String.Empty);
    }

    public AuthenticationCredential Add(string userName, string password, string uri)
    {
      AuthenticationCredential item;

      item = new AuthenticationCredential(userName, password, uri);
      this.Add(item);

      return item;
    }

    public virtual AuthenticationCredentialCollection Clone()
    {
      AuthenticationCredentialCollection result;

      result = new AuthenticationCredentialCollection();

      foreach (AuthenticationCredential item in this)
      {
        // Adds the clone of each item, not the item itself.
        result.Add(item.Clone());
      }

      return result;
    }

    #endregion

    #region Overrides

    protected override void InsertItem(int index, AuthenticationCredential item)
    {
      base.InsertItem(index, item);
    }
    #endregion

    #region ICloneable Interface

    /// <summary>
    /// Forwards to the public Clone, so an override in a derived class also applies here.
    /// </summary>
    object ICloneable.Clone()
    {
      return this.Clone();
    }
    #endregion
  }
}
