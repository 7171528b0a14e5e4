/*
 * Attribute that attaches plugin support details to an assembly, class or interface, at most one
 * per target and not inherited. Its fields are fixed at construction. They come from literal
 * arguments, from strings parsed into a Version and Uri, or by copying from a new instance of a
 * given type that implements IPluginSupportInfo. It exposes no image.
 */
namespace Cyotek {
    [System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class PluginSupportInfoAttribute : System.Attribute, IPluginSupportInfo {
        #region Fields

        private readonly string author;

        private readonly string copyright;

        private readonly string description;

        private readonly string displayName;

        private readonly System.Version version;

        private readonly System.Uri websiteUri;
        #endregion

        #region Constructors

        public PluginSupportInfoAttribute() {
            // Only the version is given a value (0.0); the text fields and the URI stay null.
            this.version = new System.Version();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginSupportInfoAttribute"/> class.
        /// </summary>
        /// <param name="pluginSupportInfoProvider">An instance of a class implementing IPluginSupportInfo.</param>
        public PluginSupportInfoAttribute(System.Type pluginSupportInfoProvider) {
            try {
                IPluginSupportInfo info;

                // Needs a public parameterless constructor on the type and a type that implements
                // IPluginSupportInfo; otherwise the catch below runs.
                info = (IPluginSupportInfo)System.Activator.CreateInstance(pluginSupportInfoProvider);

                this.displayName = info.DisplayName;
                this.author = info.Author;
                this.copyright = info.Copyright;
                this.version = info.Version;
                this.websiteUri = info.WebsiteUri;
            } catch (System.Exception ex) {
                this.displayName = ex.Message;
                this.author = string.Empty;
                this.copyright = string.Empty;
                this.version = new System.Version(0, 0, 0, 0);
                this.websiteUri = null;
            }
        }

        /// <summary>
        /// Null or empty version and URI strings become null. A malformed URI string makes the Uri
        /// constructor throw.
        /// </summary>
        public PluginSupportInfoAttribute(string displayName, string author, string copyright, string description, string version, string websiteUri) : this(displayName, author, copyright, description, !string.IsNullOrEmpty(version) ? VersionHelper.Parse(version) : null, !string.IsNullOrEmpty(websiteUri) ? new System.Uri(websiteUri) : null) {
        }

        public PluginSupportInfoAttribute(string displayName, string author, string copyright, string description, System.Version version, System.Uri websiteUri) {
            this.displayName = displayName;
            this.author = author;
            this.description = description;
            this.copyright = copyright;
            this.version = version;
            this.websiteUri = websiteUri;
        }
        #endregion

        #region IPluginSupportInfo Members

        public string Author {
            get {
                return this.author;
            }
        }

        public string Copyright {
            get {
                return this.copyright;
            }
        }

        public string Description {
            get {
                return this.description;
            }
        }

        public string DisplayName {
            get {
                return this.displayName;
            }
        }

        /// <summary>
        /// Explicit implementation that always returns null, so the image is reachable only through
        /// the interface and is never set.
        /// </summary>
        System.Drawing.Image IPluginSupportInfo.Image {
            get {
                return null;
            }
        }

        public System.Version Version {
            get {
                return this.version;
            }
        }

        public System.Uri WebsiteUri {
            get {
                return this.websiteUri;
            }
        }
        #endregion
    }
}
