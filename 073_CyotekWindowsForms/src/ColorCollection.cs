using System.Collections.ObjectModel;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// An ordered list of colours, as the colour controls show them (palette swatches).
  /// </summary>
  public class ColorCollection : Collection<Color>
  {
  }
}
