using System;
using Cyotek.Security.Cryptography;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
    /// <summary>
    /// Represents a custom HTTP header to be applied to a request.
    /// </summary>
    /// <seealso cref="Cyotek.Web.Crawler.ConfigurationItem" />
    public class CustomHeader : ConfigurationItem, ICloneable, IEquatable<CustomHeader>
    {
        #region Fields

        private string _name;

        private string _value;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomHeader"/> class.
        /// </summary>
        public CustomHeader()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomHeader"/> class.
        /// </summary>
        /// <param name="name">The name of the header.</param>
        /// <param name="value">The value of the header.</param>
        public CustomHeader(string name, string value)
                : this(null, name, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomHeader"/> class.
        /// </summary>
        /// <param name="uri">The URI the header should be applied to.</param>
        /// <param name="name">The name of the header.</param>
        /// <param name="value">The value of the header.</param>
        public CustomHeader(string uri, string name, string value)
                : this()
        {
            // Name and value are written straight to the fields, bypassing UpdateAssignment, while
            // Uri goes through its property. A null uri means no URI is set.
            this._name = name;
            this._value = value;
            this.Uri = uri;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the name of the header.
        /// </summary>
        /// <value>
        /// The name of the header.
        /// </value>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            { base.UpdateAssignment(ref this._name, value, global::ResourceStrings.ait(13731)); }
        }

        /// <summary>
        /// Gets or sets the value for the header.
        /// </summary>
        /// <value>
        /// The value of the header.
        /// </value>
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            { base.UpdateAssignment(ref this._value, value, global::ResourceStrings.ait(14030)); }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Parses the specified header string to retrieve the <see cref="Name"/> and <see cref="Value"/> properties.
        /// </summary>
        /// <param name="s">The header string.</param>
        /// <returns>A new instance of the <see cref="CustomHeader"/> class.</returns>
        /// <exception cref="System.ArgumentNullException">s</exception>
        /// <exception cref="System.ArgumentException"></exception>
        public static CustomHeader Parse(string s)
        {
            // Null, empty and whitespace-only input all throw ArgumentNullException, not
            // ArgumentException.
            if (string.IsNullOrWhiteSpace(s))
            {
                throw new ArgumentNullException(global::ResourceStrings.ait(13962));
            }

            // The first colon splits the text, so later colons stay in the value. For example
            // "Accept: a:b" gives name "Accept" and value "a:b".
            int i = s.IndexOf(':');

            if (i == -1)
            {
                throw new ArgumentException(global::ResourceStrings.ait(13974), global::ResourceStrings.ait(13962));
            }

            // Both parts are trimmed, and the value may end up empty. For example "X-Test:" gives
            // value "".
            string name = s.Substring(0, i).Trim();
            string value = s.Substring(i + 1).Trim();

            // Input such as ":abc" or "  : x" has no name after trimming and is rejected.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(global::ResourceStrings.ait(13929), global::ResourceStrings.ait(13962));
            }

            return new CustomHeader(name, value);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public virtual CustomHeader Clone()
        {
            // Id and Enabled are copied too, so the clone compares equal to the original.
            return new CustomHeader()
            {
                Id = this.Id,
                Value = this._value,
                Uri = this.Uri,
                Name = this.Name,
                Enabled = this.Enabled
            };
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            CustomHeader header = obj as CustomHeader;

            return header is object && this.Equals(header);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(CustomHeader other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // String comparisons are ordinal and case-sensitive, so "Accept" and "accept" differ.
            // Id takes no part in equality.
            if (!string.Equals(this._value, other._value))
            {
                return false;
            }

            if (!string.Equals(this.Uri, other.Uri))
            {
                return false;
            }

            if (!string.Equals(this._name, other._name))
            {
                return false;
            }

            return this.Enabled == other.Enabled;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes name, value and Uri from seed 17. Enabled is left out of the hash, so headers
            // that differ only in Enabled collide but still compare unequal. Equal headers always
            // hash equal.
            return Hash.HashObject(Hash.HashObject(Hash.HashObject(17, this._name), this._value), this.Uri);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Returns the name alone, which may be null.
            return this._name;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion
    }
}
