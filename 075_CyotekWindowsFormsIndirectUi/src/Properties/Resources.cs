using System.Drawing;

namespace Cyotek.Windows.Forms.IndirectUi.Properties
{
  /// <summary>
  /// Images of the browse editors' buttons: blank placeholders.
  /// </summary>
  internal static class Resources
  {
    #region Properties

    internal static Bitmap PrimaryImage => new Bitmap(16, 16);

    internal static Bitmap SecondaryImage => new Bitmap(16, 16);

    #endregion Properties
  }
}
