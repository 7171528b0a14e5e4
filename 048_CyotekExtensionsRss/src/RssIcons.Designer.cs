namespace Cyotek.Extensions.Rss
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  internal class RssIcons
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal RssIcons()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if ((resourceMan == null))
        {
          resourceMan = new global::System.Resources.ResourceManager("Cyotek.Extensions.Rss.RssIcons", typeof(RssIcons).Assembly);
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static global::System.Drawing.Bitmap ReadLatestNewsIcon
    {
      get
      {
        object obj = ResourceManager.GetObject("Rss16", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
      }
    }

    internal static global::System.Drawing.Bitmap FeedIcon
    {
      get
      {
        object obj = ResourceManager.GetObject("RssNew", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
      }
    }

    internal static global::System.Drawing.Bitmap FeedAltIcon
    {
      get
      {
        object obj = ResourceManager.GetObject("RssWarning", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
      }
    }
  }
}
