using System.Text;

namespace Cyotek.Windows.Forms
{
  internal static class CyotekEncoding
  {
    #region Fields

    public static readonly Encoding UTF8WithoutBom = new UTF8Encoding(false);

    #endregion Fields
  }
}
