/*
 * Extension methods that turn Point, Size and Rectangle values into named tag compounds of integer
 * X, Y, Width and Height children, and read such compounds back. The key names match those that
 * Slice.Serialize writes straight into a slice's compound and that Slice.Deserialize reads back
 * with ToRectangle.
 */
using System.Drawing;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  internal static class TagConversions
  {
    #region Methods

    public static TagCompound ToPointTag(this Point point, string tagName)
    {
      return new TagCompound(tagName)
             {
                 Value =
                 {
                     {
                         "X",
                         point.X
                     },
                     {
                         "Y",
                         point.Y
                     }
                 }
             };
    }

    public static TagCompound ToSizeTag(this Size size, string tagName)
    {
      return new TagCompound(tagName)
             {
                 Value =
                 {
                     {
                         "Width",
                         size.Width
                     },
                     {
                         "Height",
                         size.Height
                     }
                 }
             };
    }

    /// <summary>
    /// Round-trips with ToRectangle: the rectangle (1, 2, 3, 4) becomes children X=1, Y=2, Width=3,
    /// Height=4.
    /// </summary>
    public static TagCompound ToRectangleTag(this Rectangle rectangle, string tagName)
    {
      return new TagCompound(tagName)
             {
                 Value =
                 {
                     {
                         "X",
                         rectangle.X
                     },
                     {
                         "Y",
                         rectangle.Y
                     },
                     {
                         "Width",
                         rectangle.Width
                     },
                     {
                         "Height",
                         rectangle.Height
                     }
                 }
             };
    }

    /// <summary>
    /// A null tag yields Point.Empty, (0, 0), so an absent tag reads the same as one storing the
    /// origin.
    /// </summary>
    public static Point ToPoint(this TagCompound tag)
    {
      Point result;

      if (tag == null)
      {
        result = Point.Empty;
      }
      else
      {
        result = new Point(tag.GetIntValue("X"), tag.GetIntValue("Y"));
      }

      return result;
    }

    /// <summary>
    /// Reads the four keys of the compound itself, not of a named child; a null tag gives
    /// Rectangle.Empty.
    /// </summary>
    public static Rectangle ToRectangle(this TagCompound tag)
    {
      Rectangle result;

      if (tag == null)
      {
        result = Rectangle.Empty;
      }
      else
      {
        result = new Rectangle(tag.GetIntValue("X"), tag.GetIntValue("Y"), tag.GetIntValue("Width"), tag.GetIntValue("Height"));
      }

      return result;
    }

    /// <summary>
    /// A null tag yields Size.Empty, 0 by 0.
    /// </summary>
    public static Size ToSize(this TagCompound tag)
    {
      Size result;

      if (tag == null)
      {
        result = Size.Empty;
      }
      else
      {
        result = new Size(tag.GetIntValue("Width"), tag.GetIntValue("Height"));
      }

      return result;
    }

    #endregion
  }
}
