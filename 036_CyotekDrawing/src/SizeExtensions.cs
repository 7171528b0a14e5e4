using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Cyotek.Drawing;

/// <summary>
/// Provides extension methods for the <see cref="Size"/> and <see cref="SizeF"/> structures.
/// </summary>
public static class SizeExtensions
{
    #region Public Methods

    /// <summary>
    /// Gets a <see cref="Point"/> which is positioned relative to the center of a container.
    /// </summary>
    /// <param name="size">The size of the element to offset.</param>
    /// <param name="region">The container element.</param>
    /// <returns>The calculated position.</returns>
    public static Point CenterWithin(this Size size, Rectangle region)
    {
        // Integer division truncates, so an odd leftover pixel goes to the right and bottom. A
        // 10x10 element in a 25x25 region at (0,0) lands at (7,7). If the element is larger than
        // the region, the offset is negative and the element starts above or left of the region.
        Size maximum;
        int left;
        int top;

        maximum = region.Size;

        left = region.Left + ((maximum.Width - size.Width) / 2);
        top = region.Top + ((maximum.Height - size.Height) / 2);

        return new Point(left, top);
    }

    /// <summary>
    /// Returns the area of the specified <see cref="Size"/>.
    /// </summary>
    /// <param name="size">The size that the area should be returned for.</param>
    /// <returns>The product of multiplying the <see cref="Size.Width"/> and <see cref="Size.Height"/> properties.</returns>
    public static int GetArea(this Size size) => size.Width * size.Height;

    /// <summary>
    /// Returns the area of the specified <see cref="SizeF"/>.
    /// </summary>
    /// <param name="size">The size that the area should be returned for.</param>
    /// <returns>The product of multiplying the <see cref="SizeF.Width"/> and <see cref="SizeF.Height"/> properties.</returns>
    public static float GetArea(this SizeF size) => size.Width * size.Height;

    /// <summary>
    /// Gets the ratio between two sizes.
    /// </summary>
    /// <param name="size">The source from which the aspect ratio is calculated.</param>
    /// <param name="max">The boundary of the rectangle.</param>
    /// <returns>The aspect ratio.</returns>
    /// <remarks>
    /// The aspect ratio calculated is the smallest of either the <paramref name="max"/> compared to the <paramref name="size" />. For example; if the
    /// difference between the width of <paramref name="size" /> and the width of the boundary was larger than the height of the source to the boundary
    /// then the height difference is used to calculate the aspect ratio.
    /// </remarks>
    public static double GetAspectRatio(this Size size, Size max)
    {
        double ratio;
        double aspectWidth;
        double aspectHeight;

        // A zero width or height in size gives a ratio of positive infinity, or NaN when max is
        // also zero. That reaches GetScaledSize and makes Convert.ToInt32 throw.
        aspectWidth = (double)max.Width / size.Width;
        aspectHeight = (double)max.Height / size.Height;

        // The smaller ratio is taken so that both axes fit. For size 200x100 and max 100x100, the
        // ratios are 0.5 and 1.0, so 0.5 is used.
        ratio = aspectWidth < aspectHeight ? aspectWidth : aspectHeight;

        return ratio;
    }

    /// <summary>
    /// Gets a <see cref="Size"/> structure which represents the proportional size of this instance when fitted within the specified <paramref name="max" />
    /// value.
    /// </summary>
    /// <param name="size">The size that should be scaled.</param>
    /// <param name="max">The maximum size that <paramref name="size"/> must fit within.</param>
    /// <returns>A scaled <see cref="Size" />.</returns>
    public static Size GetScaledSize(this Size size, Size max)
    {
        double aspect;

        aspect = size.GetAspectRatio(max);

        // Convert.ToInt32 rounds half to even, so a product of 2.5 becomes 2 and 3.5 becomes 4. A
        // result may therefore differ by a pixel from simple truncation.
        return new Size(Convert.ToInt32(size.Width * aspect), Convert.ToInt32(size.Height * aspect));
    }

    /// <summary>
    /// Returns the smallest combination of an original size and its maximum allowed size.
    /// </summary>
    /// <param name="original">The original size.</param>
    /// <param name="maximum">The maximum size.</param>
    /// <remarks>
    /// <para>
    /// If the maximum size is empty, then the original size will be returned.
    /// </para>
    /// </remarks>
    public static SizeF GetSmallestFit(this SizeF original, SizeF maximum) => !maximum.IsEmpty ? new SizeF(Math.Min(original.Width, maximum.Width), Math.Min(original.Height, maximum.Height)) : original;

    /// <summary>
    /// Returns the smallest combination of an original size and its maximum allowed size.
    /// </summary>
    /// <param name="original">The original size.</param>
    /// <param name="maximum">The maximum size.</param>
    /// <remarks>
    /// <para>
    /// If an axis of the maximum size is zero, then the original value of that axis will be returned.
    /// </para>
    /// </remarks>
    public static Size GetSmallestFit(this Size original, Size maximum)
    {
        int width;
        int height;

        // A zero axis in maximum means that axis is unconstrained. The SizeF overload differs: it
        // only falls back to original when both axes are zero.
        width = maximum.Width == 0 ? original.Width : Math.Min(original.Width, maximum.Width);
        height = maximum.Height == 0 ? original.Height : Math.Min(original.Height, maximum.Height);

        return new Size(width, height);
    }

    /// <summary>
    /// Determines whether the <see cref="Size.Width" /> or <see cref="Size.Height" /> value is greater than specified <paramref name="compare" /> size.
    /// </summary>
    /// <param name="size">The size to test.</param>
    /// <param name="compare">The size to compare to.</param>
    /// <returns><c>true</c> if the <see cref="Size.Width" /> or <see cref="Size.Height" /> value is greater than the compare value; otherwise, false.</returns>
    public static bool IsGreaterThan(this Size size, Size compare) => size.Width > compare.Width || size.Height > compare.Height;

    /// <summary>
    /// Determines whether the <see cref="Size.Width" /> or <see cref="Size.Height" /> value is greater than or equal to specified <paramref name="compare" />
    /// size.
    /// </summary>
    /// <param name="size">The size to test.</param>
    /// <param name="compare">The size to compare to.</param>
    /// <returns>
    /// <c>true</c> if the <see cref="Size.Width" /> or <see cref="Size.Height" /> value is greater than or equal to the compare value; otherwise, false.
    /// </returns>
    public static bool IsGreaterThanOrEqualTo(this Size size, Size compare) => size.Width >= compare.Width || size.Height >= compare.Height;

    /// <summary>
    /// Determines whether the <see cref="Size.Width" /> or <see cref="Size.Height" /> value is less than a specified <paramref name="compare" /> size.
    /// </summary>
    /// <param name="size">The size to test.</param>
    /// <param name="compare">The size to compare to.</param>
    /// <returns><c>true</c> if the <see cref="Size.Width" /> or <see cref="Size.Height" /> value is less than  the compare value; otherwise, false.</returns>
    public static bool IsLessThan(this Size size, Size compare) => size.Width < compare.Width || size.Height < compare.Height;

    /// <summary>
    /// Determines whether the <see cref="Size.Width" /> or <see cref="Size.Height" /> value is less or equal to a specified <paramref name="compare" />
    /// size.
    /// </summary>
    /// <param name="size">The size to test.</param>
    /// <param name="compare">The size to compare to.</param>
    /// <returns>
    /// <c>true</c> if the <see cref="Size.Width" /> or <see cref="Size.Height" /> value is less or equal to the compare value; otherwise, false.
    /// </returns>
    public static bool IsLessThanOrEqualTo(this Size size, Size compare) => size.Width <= compare.Width || size.Height <= compare.Height;

    /// <summary>
    /// Determines whether this size is valid.
    /// </summary>
    /// <param name="size">The size to check.</param>
    /// <returns>
    /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsValid(this Size size) => size.Width > 0 && size.Height > 0;

    /// <summary>
    /// Rotates a size.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="angle">The angle in degrees.</param>
    /// <remarks>The X and Y coordinates of the resulting Size will always be positive</remarks>
    public static Size Rotate(this Size source, int angle)
    {
        Size final;
        using (Matrix matrix = new())
        {
            // Translating by half the size first moves the rectangle's centre to the origin.
            // Rotating about (0,0) then turns it about its own centre.
            matrix.Translate(source.Width / -2f, source.Height / -2f, MatrixOrder.Append);
            matrix.RotateAt(angle, new PointF(0, 0), MatrixOrder.Append);

            // Only the size of the bounding box is kept, so its position after rotation does not
            // matter. A 90 degree turn of 40x10 gives 10x40.
            Rectangle rotatedBounds = new Rectangle(Point.Empty, source).GetBoundingBox(matrix);
            final = rotatedBounds.Size;
        }
        return final;
    }

    /// <summary>
    /// Returns an offset for a element aligned to a specified edge or corner of a container.
    /// </summary>
    /// <param name="size">The size of the container.</param>
    /// <param name="elementSize">The size of the element.</param>
    /// <param name="edge">The edge.</param>
    /// <returns>The calculated offset.</returns>
    public static Point GetAnchorOffset(this Size size, Size elementSize, AnchorEdge edge)
    {
        int x;
        int y;

        // Each axis is resolved on its own from the same edge value, so a corner is the
        // combination of its horizontal and vertical parts.
        x = Geometry.GetAnchorOffsetX(size.Width, elementSize.Width, edge);
        y = Geometry.GetAnchorOffsetY(size.Height, elementSize.Height, edge);

        return new Point(x, y);
    }

    #endregion Public Methods
}
