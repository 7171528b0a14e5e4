namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines some built in styles for a <see cref="SplitContainer"/> appearance.
  /// </summary>
  public enum SplitterStyle
  {
    /// <summary>Style similar to recent versions of Mozilla.</summary>
    Mozilla,
    /// <summary>Style similar to that used by Microsoft Windows XP explorer.</summary>
    XP,
    /// <summary>Style similar to that used in other Microsoft applications, particular releases of the Visual Studio designer.</summary>
    Win9x,
    /// <summary>A style using 3 double dots on either end of the splitter.</summary>
    DoubleDots,
    /// <summary>A style using two sets of lines either end of the splitter.</summary>
    Lines
  }
}
