/*
 * Holds named colour pairs for a transparency checkerboard, and a collection that finds them by
 * name. GridSchemeCollection keys each scheme by its Name, and Default is one shared instance
 * filled with four built-in schemes.
 */
using System.Collections.ObjectModel;

namespace Cyotek.Drawing.Design
{
  using Color = System.Drawing.Color;

  /// <summary>
  /// A named pair of colours for the transparency checkerboard of an image box.
  /// </summary>
  public class GridScheme
  {
    #region Constructors

    public GridScheme(string name, Color color1, Color color2)
    {
      this.Name = name;
      this.Color1 = color1;
      this.Color2 = color2;
    }

    #endregion

    #region Properties

    public Color Color1 { get; set; }

    public Color Color2 { get; set; }

    /// <summary>
    /// Get-only because the collection indexes schemes by it when they are added; the colours can
    /// still change.
    /// </summary>
    public string Name { get; }

    #endregion
  }

  /// <summary>
  /// The grid schemes by name; <see cref="Default"/> holds the built-in schemes.
  /// </summary>
  public class GridSchemeCollection : KeyedCollection<string, GridScheme>
  {
    #region Static Fields

    /// <summary>
    /// Built once for the process. Adding a scheme whose name is already there throws, and anything
    /// added here is seen by every user of Default.
    /// </summary>
    private static readonly GridSchemeCollection _default = new GridSchemeCollection
                                                            {
                                                              new GridScheme("Light Gray", Color.Gainsboro, Color.White),
                                                              new GridScheme("Medium Gray", Color.DarkGray, Color.LightGray),
                                                              new GridScheme("Dark Gray", Color.DimGray, Color.Gray),
                                                              new GridScheme("Black and White", Color.Black, Color.White)
                                                            };

    #endregion

    #region Static Properties

    public static GridSchemeCollection Default => _default;

    #endregion

    #region Methods

    /// <summary>
    /// Keys use the default string comparer, so lookups are case-sensitive: Default["Dark Gray"]
    /// finds DimGray and Gray, but "dark gray" finds nothing.
    /// </summary>
    protected override string GetKeyForItem(GridScheme item)
    {
      return item.Name;
    }

    #endregion
  }
}
