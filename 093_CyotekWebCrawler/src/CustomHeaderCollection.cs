using System;
using Cyotek.Collections;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
    /// <summary>
    /// Represents a collection of <see cref="CustomHeader"/> objects.
    /// </summary>
    /// <seealso cref="Cyotek.Collections.ObservableCollection{TItemType}" />
    public class CustomHeaderCollection : Cyotek.Collections.ObservableCollection<Cyotek.Web.Crawler.CustomHeader>
    {
        #region Methods
        /// <summary>
        /// Adds the specified item to the collection
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public Cyotek.Web.Crawler.CustomHeader Add(string name, string value)
        {
            // A header added this way has no URI.
            return this.Add(null, name, value);
        }

        /// <summary>
        /// Adds the specified item to the collection
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public Cyotek.Web.Crawler.CustomHeader Add(string uri, string name, string value)
        {
            Cyotek.Web.Crawler.CustomHeader header = new Cyotek.Web.Crawler.CustomHeader();
            header.Uri = uri;
            header.Name = name;
            header.Value = value;

            base.Add(header);

            return header;
        }

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="item">The item to add, in the format "name:value".</param>
        public Cyotek.Web.Crawler.CustomHeader Add(string item)
        {
            // Parse throws before anything is added, so malformed text leaves the collection
            // unchanged.
            Cyotek.Web.Crawler.CustomHeader header = Cyotek.Web.Crawler.CustomHeader.Parse(item);
            base.Add(header);
            return header;
        }

        /// <summary>
        /// Adds every item in the sequence to the collection
        /// </summary>
        /// <param name="items">The items to add.</param>
        public void AddRange(System.Collections.Generic.IEnumerable<string> items)
        {
            // Items are added one at a time. If one fails to parse, the items before it stay in
            // the collection, and a null item throws ArgumentNullException.
            foreach (string item in items)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A new collection holding copies of each header.</returns>
        public Cyotek.Web.Crawler.CustomHeaderCollection Clone()
        {
            // The cast in the loop below binds Add to the base overload that takes a header, not
            // this class's string-based Add methods.
            Cyotek.Web.Crawler.CustomHeaderCollection result = new Cyotek.Web.Crawler.CustomHeaderCollection();

            // Each header is cloned, including Id and Enabled, so the new collection holds
            // independent copies.
            for (int i = 0; i < base.Count; i++)
            {
                ((Cyotek.Collections.ObservableCollection<Cyotek.Web.Crawler.CustomHeader>)result).Add(base[i].Clone());
            }

            return result;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomHeaderCollection"/> class.
        /// </summary>
        public CustomHeaderCollection()
        {
        }
        #endregion
    }
}
