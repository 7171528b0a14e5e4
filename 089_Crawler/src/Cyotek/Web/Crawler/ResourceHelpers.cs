/*
 * Loads image resources embedded in this assembly into a WinForms ImageList, with each image
 * stored under a key name. FillImageList builds every resource path from one shared prefix, adds
 * six fixed images, then adds one image for each pairing of type and size name. Add does each
 * single lookup and insertion.
 */
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler
{
  public static class ResourceHelpers
  {
    #region Public Methods

    public static void FillImageList(ImageList imageList)
    {
      Assembly assembly;
      string prefix;
      string[] sizeNames;
      string[] types;

      assembly = typeof(ResourceHelpers).Assembly;

      prefix = StringTable.u(25151);

      types = new string[] { StringTable.u(25286), StringTable.u(25304), StringTable.u(25308), StringTable.u(25301), StringTable.u(25391), StringTable.u(25378) };
      // The first size name is empty, so each type also gets an entry with no size suffix; 6 types
      // times 7 sizes gives 42 entries.
      sizeNames = new string[] { "", StringTable.u(25239), StringTable.u(25327), StringTable.u(25313), StringTable.u(25337), StringTable.u(25335), StringTable.u(25294) };

      Add(imageList, assembly, prefix + StringTable.u(25185), StringTable.u(25206));
      Add(imageList, assembly, prefix + StringTable.u(25113), StringTable.u(25198));
      Add(imageList, assembly, prefix + StringTable.u(25217), StringTable.u(25246));
      Add(imageList, assembly, prefix + StringTable.u(25381), StringTable.u(25354));
      Add(imageList, assembly, prefix + StringTable.u(25166), StringTable.u(25170));
      Add(imageList, assembly, prefix + StringTable.u(25251), StringTable.u(25264));

      foreach (string type in types)
      {
        foreach (string sizeName in sizeNames)
        {
          // The key is only type plus size name, while the resource path also carries the prefix
          // and a fixed trailing part.
          Add(imageList, assembly, prefix + type + sizeName + StringTable.u(25348), type + sizeName);
        }
      }
    }

    #endregion

    #region Private

    private static void Add(ImageList imageList, Assembly assembly, string resource, string name)
    {
      imageList.Images.Add(name, AssemblyHelpers.GetImage(assembly, resource, true));
    }

    #endregion Private
  }
}
