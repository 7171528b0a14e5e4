using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Houses extensions and utilities in connection to the <see cref="ContentAlignment"/> enumeration.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Can't do anything, it's a big switch")]
  public static class ContentAlignmentExtensions
  {
    #region Static Methods

    /// <summary>
    /// Only the column changes. Centre alignments map to themselves.
    /// </summary>
    public static ContentAlignment FlipHorizontalAlignment(this ContentAlignment alignment)
    {
      switch (alignment)
      {
        case ContentAlignment.TopLeft:
          return ContentAlignment.TopRight;

        case ContentAlignment.TopRight:
          return ContentAlignment.TopLeft;

        case ContentAlignment.TopCenter:
          return ContentAlignment.TopCenter;

        case ContentAlignment.MiddleLeft:
          return ContentAlignment.MiddleRight;

        case ContentAlignment.MiddleRight:
          return ContentAlignment.MiddleLeft;

        case ContentAlignment.MiddleCenter:
          return ContentAlignment.MiddleCenter;

        case ContentAlignment.BottomLeft:
          return ContentAlignment.BottomRight;

        case ContentAlignment.BottomRight:
          return ContentAlignment.BottomLeft;

        case ContentAlignment.BottomCenter:
          return ContentAlignment.BottomCenter;

        // Values that are not a single defined member, such as combined flags, fall back to
        // MiddleCenter.
        default:
          return ContentAlignment.MiddleCenter;
      }
    }

    /// <summary>Indicates if an alignment is bottom based.</summary>
    /// <param name="alignment">The alignment.</param>
    /// <returns><strong>True</strong> if the alignment is bottom based; otherwise <strong>false</strong>.</returns>
    public static bool IsBottomAligned(this ContentAlignment alignment)
    {
      // For the nine defined members, exactly one of IsTop, IsMiddle and IsBottom is true.
      // Combined or undefined values make all of these checks false.
      return (alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomRight);
    }

    /// <summary>Indicates if an alignment is center based.</summary>
    /// <param name="alignment">The alignment.</param>
    /// <returns><strong>True</strong> if the alignment is center based; otherwise <strong>false</strong>.</returns>
    public static bool IsCenterAligned(this ContentAlignment alignment)
    {
      // For the nine defined members, exactly one of IsLeft, IsCenter and IsRight is true.
      return (alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.BottomCenter);
    }

    /// <summary>Indicates if an alignment is left based.</summary>
    /// <param name="alignment">The alignment.</param>
    /// <returns><strong>True</strong> if the alignment is left based; otherwise <strong>false</strong>.</returns>
    public static bool IsLeftAligned(this ContentAlignment alignment)
    {
      return (alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.BottomLeft);
    }

    /// <summary>Indicates if an alignment is middle based.</summary>
    /// <param name="alignment">The alignment.</param>
    /// <returns><strong>True</strong> if the alignment is middle based; otherwise <strong>false</strong>.</returns>
    public static bool IsMiddleAligned(this ContentAlignment alignment)
    {
      return (alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.MiddleRight);
    }

    /// <summary>Indicates if an alignment is right based.</summary>
    /// <param name="alignment">The alignment.</param>
    /// <returns><strong>True</strong> if the alignment is right based; otherwise <strong>false</strong>.</returns>
    public static bool IsRightAligned(this ContentAlignment alignment)
    {
      return (alignment == ContentAlignment.TopRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.BottomRight);
    }

    /// <summary>Indicates if an alignment is top based.</summary>
    /// <param name="alignment">The alignment.</param>
    /// <returns><strong>True</strong> if the alignment is top based; otherwise <strong>false</strong>.</returns>
    public static bool IsTopAligned(this ContentAlignment alignment)
    {
      return (alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.TopRight);
    }

    #endregion Static Methods
  }
}
