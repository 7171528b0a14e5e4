/*
 * Combinable text-drawing bits; every member except Left is a distinct power of two, so they can
 * be ORed together.
 */
using System;

namespace Cyotek.Drawing
{
  [Flags]
  public enum DrawTextFlags
  {
    /// <summary>
    /// Left is zero, so a HasFlag(Left) test is always true; left alignment means neither Center
    /// nor Right is set.
    /// </summary>
    Left = 0,
    Center = 1,
    Right = 2,
    VerticalCenter = 4,
    Bottom = 8,
    WordBreak = 16,
    SingleLine = 32,
    ExpandTabs = 64,
    TabStop = 128,
    NoClip = 256,
    ExternalLeading = 512,
    CalcRect = 1024,
    NoPrefix = 2048,
    Internal = 4096,
    EditControl = 8192,
    PathEllipsis = 16384,
    EndEllipsis = 32768,
    ModifyString = 65536,
    RtlReading = 131072,
    WordEllipsis = 262144,
    NoFullWidthCharBreak = 524288,
    HidePrefix = 1048576,
    PrefixOnly = 2097152
  }
}
