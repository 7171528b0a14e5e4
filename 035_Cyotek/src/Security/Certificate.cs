/*
 * Decides whether a file comes from an expected signer. The file must first pass the Authenticode
 * check, and then the simple name of its signing certificate, encoded as ASCII, must equal a
 * stored byte table.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Cyotek.Security
{
  public static class Certificate
  {
    #region Static Fields

    /// <summary>
    /// Compared byte for byte with SequenceEqual, so length and letter case must match exactly.
    /// </summary>
    private static readonly byte[] _cyotekName = new byte[]
    {
      0x45, 0x78, 0x61, 0x6D, 0x70, 0x6C, 0x65, 0x20, 0x43, 0x6F
    };

    #endregion

    #region Methods

    public static bool IsGenuineCyotek(Assembly assembly)
    {
      // Checks the file at the assembly's Location on disk.
      return Certificate.IsGenuineCyotek(assembly.Location);
    }

    public static bool IsGenuineCyotek(string fileName)
    {
      bool result;

      result = Cyotek.Security.AuthenticodeTools.IsTrusted(fileName);
      if (result)
      {
        // Any exception while reading the certificate, for example when the file has no embedded
        // signature, makes the result false instead of propagating.
        try
        {
          string name;

          name = Certificate.GetCertificateFromFile(fileName).GetNameInfo(X509NameType.SimpleName, false);

          result = !string.IsNullOrEmpty(name) && _cyotekName.SequenceEqual(Encoding.ASCII.GetBytes(name));
        }
        catch
        {
          result = false;
        }
      }

      return result;
    }

    private static X509Certificate2 GetCertificateFromFile(string fileName)
    {
      return new X509Certificate2(X509Certificate.CreateFromSignedFile(fileName));
    }

    #endregion
  }
}
