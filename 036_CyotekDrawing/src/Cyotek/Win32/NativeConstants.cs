/*
 * Declares integer constants and nested enums in Cyotek.Win32. The class is internal and static,
 * so only code in its own assembly can reach it, and it holds no state or methods. Several enums
 * give two names the same value, so those names compare equal. The enums marked Flags are combined
 * with bitwise OR.
 */
using System;

namespace Cyotek.Win32
{
  internal static class NativeConstants
  {
    #region Constants

    public const int Padding = 32;

    internal const int Disabled = 0;

    internal const int Enabled = 1;

    internal const int ItemLimit = 210;

    internal const int ErrorCode = 3803;

    public const int StepSize = 88;

    public const int Margin = 90;

    #endregion

    #region Nested Types

    /// <summary>
    /// ItemState starts at 1, so default(ItemState), which is 0, matches no named member.
    /// </summary>
    public enum ItemState
    {
      Transparent = 1,
      Opaque = 2
    }

    public enum MessageCode
    {
      Idle = 0,
      Active = 1,
      Pending = 2,
      Selected = 128,
      Focused = 129,
      /// <summary>
      /// Hovered shares 129 with Focused, so the two compare equal, and ToString on 129 may print
      /// either name.
      /// </summary>
      Hovered = 129,
      Visible = 134,
      Hidden = 136,
      Maximum = 255,
      Inactive = 130,
      Checked = 177,
      Unchecked = 178,
      Minimized = 161,
      Restored = 162,
      Closed = 163,
      Expanded = 222,
      Collapsed = 238,
      Locked = 204,
      Loaded = 77,
      Saved = 186
    }

    public enum PaintMode
    {
      None = 0,
      Outline = 1,
      Fill = 2,
      Border = 15,
      Shadow = 16,
      Highlight = 32,
      Overlay = 128
    }

    [Flags]
    public enum StyleFlags
    {
      Empty = 0,
      /// <summary>
      /// Default and Empty are both 0, so they are interchangeable.
      /// </summary>
      Default = 0,
      Bold = 1,
      Italic = 2,
      Underline = 4,
      Strikeout = 8,
      Sunken = 16,
      Raised = 32,
      Sizable = 64,
      Movable = 128,
      Resizable = 256,
      Scrollable = 512,
      Bordered = 1024,
      Clipped = 2048,
      Docked = 4096,
      Floating = 8192,
      Transparent = 16384,
      Layered = 32768,
      Tabbed = 65536,
      Nested = 131072,
      Wrapped = 262144,
      Rotated = 524288,
      Stretched = 1048576,
      Compressed = 2097152
    }

    public enum DisplayMode
    {
      Normal = 0,
      Compact = 1,
      Wide = 2,
      Tall = 3,
      Fixed = 4,
      Fluid = 5,
      Custom = 6
    }

    /// <summary>
    /// Each member is its level number times 100, so Level3 is 3 * 100 = 300.
    /// </summary>
    public enum Level
    {
      Level0 = 0,
      Level1 = 100,
      Level2 = 200,
      Level3 = 300,
      Level4 = 400,
      Level5 = 500,
      Level6 = 600,
      Level7 = 700,
      Level8 = 800,
      Level9 = 900
    }

    public enum Category2
    {
      Category0 = 0,
      Category1 = 1,
      Category22 = 2,
      Category3 = 3,
      Category4 = 4,
      Category5 = 5,
      Category6 = 6,
      Category7 = 7,
      Category8 = 8,
      Category9 = 9,
      Category10 = 10
    }

    [Flags]
    public enum AlignmentFlags
    {
      None = 0,
      Left = 1,
      Top = 2,
      Right = 8,
      /// <summary>
      /// Center is 0, the same as None, so HasFlag(Center) is true for every value and a mask
      /// cannot test for Center.
      /// </summary>
      Center = 0,
      Bottom = 16,
      Middle = 32,
      /// <summary>
      /// Justified is Bottom | Middle (16 + 32 = 48), and Fitted is Bottom | Wrapped (16 + 64 =
      /// 80), so any value with both bits set also matches these names.
      /// </summary>
      Justified = 48,
      Wrapped = 64,
      Fitted = 80
    }

    [Flags]
    public enum ColorValue
    {
      Color01 = 13369376,
      Color02 = 15597702,
      Color03 = 8913094,
      Color04 = 6684742,
      Color05 = 4457256,
      Color06 = 3342344,
      Color07 = 1114278,
      Color08 = 12583114,
      Color09 = 12255782,
      Color10 = 15728673,
      Color11 = 16452105,
      Color12 = 5898313,
      Color13 = 5570569,
      Color14 = 66,
      Color15 = 16711778,
      Color16 = 1073741824
    }

    #endregion
  }
}
