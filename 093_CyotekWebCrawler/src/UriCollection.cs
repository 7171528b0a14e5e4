/*
 * Holds an observable list of URIs that can be filled from strings or copied, passing text through
 * UriHelpers.CreateUri each time.
 */
using Cyotek.Collections;
using System;

namespace Cyotek.Web.Crawler
{
    public class UriCollection : ObservableCollection<Uri>, ICloneable
    {
        #region Public Methods

        public Uri Add(string uri)
        {
            Uri result;

            // The string is converted first, so the same Uri instance is both stored and returned.
            result = UriHelpers.CreateUri(uri);

            this.Add(result);

            return result;
        }

        public virtual UriCollection Clone()
        {
            UriCollection result;

            result = new UriCollection();

            foreach (Uri uri in this)
            {
                // Entries are rebuilt from their string form, and the copy is always a plain
                // UriCollection, so a subclass must override this to get its own type.
                result.Add(UriHelpers.CreateUri(uri.ToString()));
            }

            return result;
        }

        #endregion

        #region ICloneable Interface

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
