using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Cyotek.Slicr.Ui.Properties
{
  /// <summary>
  /// A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
  internal class Resources {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources() {
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceStore {
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ResourceLookup.GetString(10066), typeof(Resources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture {
      get {
        return resourceCulture;
      }
      set {
        resourceCulture = value;
      }
    }

    internal static string SegmentEditor_DeleteSegment_Caption {
      get {
        return ResourceStore.GetString("SegmentEditor_DeleteSegment_Caption", resourceCulture);
      }
    }

    internal static string SegmentEditor_DeleteSegment_Message {
      get {
        return ResourceStore.GetString("SegmentEditor_DeleteSegment_Message", resourceCulture);
      }
    }

    internal static string SegmentEditor_LoadImage_ErrorMessage {
      get {
        return ResourceStore.GetString("SegmentEditor_LoadImage_ErrorMessage", resourceCulture);
      }
    }

    internal static string SegmentEditor_LoadImage_ErrorTitle {
      get {
        return ResourceStore.GetString("SegmentEditor_LoadImage_ErrorTitle", resourceCulture);
      }
    }
  }
}
