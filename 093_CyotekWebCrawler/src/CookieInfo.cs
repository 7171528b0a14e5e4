using System;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
    /// <summary>
    /// Represents a cookie for sharing HTTP session state.
    /// </summary>
    /// <seealso cref="Cyotek.PropertyNotificationObject" />
    /// <seealso cref="System.ICloneable" />
    public class CookieInfo : Cyotek.PropertyNotificationObject, System.ICloneable
    {
        #region Fields

        /// <summary>
        /// Editable copy of a cookie. Every setter passes through UpdateAssignment with its own
        /// key, so changes go through the base class rather than straight to the field.
        /// </summary>
        private DateTime _created;

        private DateTime _expires;

        private string _host;

        private bool _isHttpOnly;

        private bool _isSecure;

        private string _name;

        private string _path;

        private string _value;

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the date the cookie was created.
        /// </summary>
        public DateTime Created
        {
            get
            {
                return this._created;
            }
            set
            { base.UpdateAssignment(ref this._created, value, global::ResourceStrings.ait(13780)); }
        }

        /// <summary>
        /// Gets or sets the date and time that the cookie expires.
        /// </summary>
        public DateTime Expires
        {
            get
            {
                return this._expires;
            }
            set
            { base.UpdateAssignment(ref this._expires, value, global::ResourceStrings.ait(13682)); }
        }

        /// <summary>
        /// Gets or sets the Domain attribute of the <see cref="CookieInfo"/>.
        /// </summary>
        public string Host
        {
            get
            {
                return this._host;
            }
            set
            { base.UpdateAssignment(ref this._host, value, global::ResourceStrings.ait(13644)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cookie is http only.
        /// </summary>
        public bool IsHttpOnly
        {
            get
            {
                return this._isHttpOnly;
            }
            set
            { base.UpdateAssignment(ref this._isHttpOnly, value, global::ResourceStrings.ait(13649)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the security flag of the <see cref="CookieInfo"/> is set.
        /// </summary>
        public bool IsSecure
        {
            get
            {
                return this._isSecure;
            }
            set
            { base.UpdateAssignment(ref this._isSecure, value, global::ResourceStrings.ait(13601)); }
        }

        /// <summary>
        /// Gets or sets the name of a <see cref="CookieInfo"/>.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            { base.UpdateAssignment(ref this._name, value, global::ResourceStrings.ait(13619)); }
        }

        /// <summary>
        /// Gets or sets the URI path to which the cookie applies.
        /// </summary>
        public string Path
        {
            get
            {
                return this._path;
            }
            set
            { base.UpdateAssignment(ref this._path, value, global::ResourceStrings.ait(13573)); }
        }

        /// <summary>
        /// Gets or sets the value of a <see cref="CookieInfo"/>.
        /// </summary>
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            { base.UpdateAssignment(ref this._value, value, global::ResourceStrings.ait(13591)); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public virtual CookieInfo Clone()
        {
            // The copy is built through the property setters, not by field assignment. Strings and
            // DateTime values need no deeper copy, so the clone shares no mutable state with this
            // instance.
            return new CookieInfo()
            {
                Host = this._host,
                Value = this._value,
                Name = this._name,
                Expires = this._expires,
                Path = this._path,
                Created = this._created,
                IsHttpOnly = this._isHttpOnly,
                IsSecure = this._isSecure
            };
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion
    }
}
