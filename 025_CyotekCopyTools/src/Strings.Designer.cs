using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Cyotek.CopyTools
{
  [CompilerGenerated]
  [DebuggerNonUserCode]
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
  public class Strings
  {
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Strings()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
      get
      {
        if (Strings.resourceMan == null)
        {
          Strings.resourceMan = new ResourceManager("Cyotek.CopyTools.Strings", typeof(Strings).Assembly);
        }
        return Strings.resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
      get
      {
        return Strings.resourceCulture;
      }
      set
      {
        Strings.resourceCulture = value;
      }
    }

    public static string DefaultFileName
    {
      get
      {
        return Strings.ResourceManager.GetString("DefaultFileName", Strings.resourceCulture);
      }
    }

    public static string ProfileSetExtension
    {
      get
      {
        return Strings.ResourceManager.GetString("ProfileSetExtension", Strings.resourceCulture);
      }
    }

    public static string ProfileSetFilter
    {
      get
      {
        return Strings.ResourceManager.GetString("ProfileSetFilter", Strings.resourceCulture);
      }
    }
  }
}
