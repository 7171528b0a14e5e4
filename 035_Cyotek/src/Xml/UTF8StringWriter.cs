using System.IO;
using System.Text;

namespace Cyotek.Xml
{
  /// <summary>
  /// A StringWriter that reports UTF-8, so XML written to it declares UTF-8.
  /// </summary>
  internal sealed class UTF8StringWriter : StringWriter
  {
    #region Constructors

    public UTF8StringWriter(StringBuilder builder)
      : base(builder)
    {
    }

    #endregion

    #region Properties

    public override Encoding Encoding
    {
      get { return CyotekEncoding.UTF8WithoutBom; }
    }

    #endregion
  }
}
