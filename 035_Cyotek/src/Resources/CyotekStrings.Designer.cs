#pragma warning disable 1591

namespace Cyotek {
    using System;
    
    
    /// <summary>
    ///   Helper class for accessing Cyotek strings.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Obsolete("To be removed.", true)]
    public class CyotekStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CyotekStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cyotek.Resources.CyotekStrings", typeof(CyotekStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Files (*.*)|*.*.
        /// </summary>
        public static string AllFilesFilter {
            get {
                return ResourceManager.GetString("AllFilesFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Files|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tiff;*.tif.
        /// </summary>
        public static string ImageMasks {
            get {
                return ResourceManager.GetString("ImageMasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Supported Image Files|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|Bitmap Files (*.bmp)|*.bmp|GIF Files (*.gif)|*.gif|JPEG Files (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics Files (*.png)|*.png|Tagged Image File Format (*.tif;*.tiff)|*.tif;*.tiff.
        /// </summary>
        public static string OpenImageFullFilter {
            get {
                return ResourceManager.GetString("OpenImageFullFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to exe.
        /// </summary>
        public static string ProgramDefaultExtension {
            get {
                return ResourceManager.GetString("ProgramDefaultExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program Files|*.exe.
        /// </summary>
        public static string ProgramsFilter {
            get {
                return ResourceManager.GetString("ProgramsFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bitmap Files (*.bmp)|*.bmp|GIF Files (*.gif)|*.gif|JPEG Files (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics Files (*.png)|*.png|Tagged Image File Format (*.tif;*.tiff)|*.tif;*.tiff.
        /// </summary>
        public static string SaveImageFullFilter {
            get {
                return ResourceManager.GetString("SaveImageFullFilter", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
