using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
    /// <summary>
    /// Represents a collection of <see cref="CookieInfo"/> objects.
    /// </summary>
    /// <seealso cref="Cyotek.Collections.ObservableCollection{T}" />
    /// <seealso cref="System.ICloneable" />
    public class CookieInfoContainer : Cyotek.Collections.ObservableCollection<Cyotek.Web.Crawler.CookieInfo>, System.ICloneable
    {
        #region Methods
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public virtual Cyotek.Web.Crawler.CookieInfoContainer Clone()
        {
            // Deep copy: each item is cloned through its virtual Clone, so a derived cookie type
            // produces its own copy. Editing the result never changes this collection's items.
            Cyotek.Web.Crawler.CookieInfoContainer result = new Cyotek.Web.Crawler.CookieInfoContainer();
            IList<Cyotek.Web.Crawler.CookieInfo> items = base.Items;

            for (int i = 0; i < items.Count; i++)
            {
                result.Add(items[i].Clone());
            }

            return result;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion
    }
}
