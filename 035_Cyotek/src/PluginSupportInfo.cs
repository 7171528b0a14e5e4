/*
 * Mutable holder of plugin support details, plus static lookups that find those details for an
 * assembly, a type or an object. A lookup first accepts an object that already implements
 * IPluginSupportInfo, then tries a PluginSupportInfoAttribute on its type, then one on the type's
 * assembly. When none of these applies, the result is null.
 */
namespace Cyotek {
    public class PluginSupportInfo : IPluginSupportInfo {
        #region Fields

        private string author;

        private string copyright;

        private string description;

        private string displayName;

        private System.Drawing.Image image;

        private System.Version version;

        private System.Uri websiteUri;
        #endregion

        #region Public Methods

        public static IPluginSupportInfo GetPluginSupportInfo(System.Reflection.Assembly assembly) {
            return GetAttributeInfo(assembly);
        }

        public static IPluginSupportInfo GetPluginSupportInfo(System.Type type) {
            // A type-level attribute wins, and the declaring assembly is searched only when the
            // type has none.
            return GetAttributeInfo(type) ?? GetPluginSupportInfo(type.Assembly);
        }

        /// <summary>
        /// Gets the support information for a plugin
        /// </summary>
        /// <param name="source">The plugin to search.</param>
        /// <returns>The available plugin support information.</returns>
        public static IPluginSupportInfo GetPluginSupportInfo(object source) {
            // source must not be null, because GetType is called on it when it does not implement
            // IPluginSupportInfo itself.
            return source as IPluginSupportInfo ?? GetPluginSupportInfo(source.GetType());
        }

        private static IPluginSupportInfo GetAttributeInfo(System.Reflection.ICustomAttributeProvider provider) {
            object[] attributes;

            // Passing false means attributes on base types are not searched.
            attributes = provider.GetCustomAttributes(typeof(PluginSupportInfoAttribute), false);

            // Any other count gives null. Since the attribute disallows multiples, that in
            // practice means none was found.
            return attributes.Length == 1 ? (IPluginSupportInfo)attributes[0] : null;
        }
        #endregion

        #region Overridden Methods
        public override string ToString() {
            // Returns the display name as stored, which stays null until it is set.
            return this.DisplayName;
        }
        #endregion

        #region IPluginSupportInfo Members

        public string Author {
            get {
                return this.author;
            }
            set {
                this.author = value;
            }
        }

        public string Copyright {
            get {
                return this.copyright;
            }
            set {
                this.copyright = value;
            }
        }

        public string Description {
            get {
                return this.description;
            }
            set {
                this.description = value;
            }
        }

        public string DisplayName {
            get {
                return this.displayName;
            }
            set {
                this.displayName = value;
            }
        }

        public System.Drawing.Image Image {
            get {
                return this.image;
            }
            set {
                this.image = value;
            }
        }

        public System.Version Version {
            get {
                return this.version;
            }
            set {
                this.version = value;
            }
        }

        public System.Uri WebsiteUri {
            get {
                return this.websiteUri;
            }
            set {
                this.websiteUri = value;
            }
        }
        #endregion
    }
}
