using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Image helpers: images and icons to and from the bytes kept in the caches, and the small
  /// image of a command.
  /// </summary>
  public static class ServiceHelpers
  {
    #region Methods

    public static Icon GetIcon(byte[] data)
    {
      Icon result;

      result = null;

      if (data != null && data.Length != 0)
      {
        using (MemoryStream stream = new MemoryStream(data))
        {
          result = new Icon(stream);
        }
      }

      return result;
    }

    public static byte[] GetIconData(Icon icon)
    {
      byte[] result;

      result = null;

      if (icon != null)
      {
        using (MemoryStream stream = new MemoryStream())
        {
          icon.Save(stream);
          result = stream.ToArray();
        }
      }

      return result;
    }

    public static Image GetImage(byte[] data)
    {
      Image result;

      result = null;

      if (data != null && data.Length != 0)
      {
        using (MemoryStream stream = new MemoryStream(data))
        {
          result = AssemblyResourceHelpers.CloneImage(Image.FromStream(stream));
        }
      }

      return result;
    }

    public static byte[] GetImageData(Image image)
    {
      byte[] result;

      result = null;

      if (image != null)
      {
        using (MemoryStream stream = new MemoryStream())
        {
          image.Save(stream, ImageFormat.Png);
          result = stream.ToArray();
        }
      }

      return result;
    }

    public static Image GetSmallImage(ICommand command)
    {
      Image result;

      result = command.SmallImage;

      // A command without an image is given the one named by SmallImageName from its own
      // assembly's resources, cached under that name.
      if (result == null && !string.IsNullOrEmpty(command.SmallImageName))
      {
        result = ImageCache.Default.TryGetValue(command.SmallImageName, () => AssemblyResourceHelpers.GetFirstImage(command.GetType().Assembly, command.SmallImageName));
        command.SmallImage = result;
      }

      return result;
    }

    #endregion
  }
}
