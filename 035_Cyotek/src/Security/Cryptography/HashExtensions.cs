/*
 * Hashes a string with MD5 and returns either the raw 16 bytes or a lowercase hex string built
 * from them. The generic helpers accept any HashAlgorithm with a parameterless constructor.
 */
using System.Security.Cryptography;
using System.Text;

namespace Cyotek.Security.Cryptography
{
  public static class HashExtensions
  {
    #region Public Methods

    public static byte[] ToMd5Hash(this string input)
    {
      return input.ToHash<MD5CryptoServiceProvider>();
    }

    public static string ToMd5String(this string input)
    {
      return input.ToHashString<MD5CryptoServiceProvider>();
    }

    #endregion

    #region Private Methods

    private static byte[] ToHash<T>(this string input)
      where T : HashAlgorithm, new()
    {
      using (T hash = new T())
      {
        byte[] bytes;

        // Encoding.ASCII turns each non-ASCII character into '?' before hashing.
        bytes = Encoding.ASCII.GetBytes(input);

        return hash.ComputeHash(bytes);
      }
    }

    private static string ToHashString<T>(this string input)
      where T : HashAlgorithm, new()
    {
      byte[] hashBytes;
      StringBuilder s;

      hashBytes = input.ToHash<T>();

      s = StringBuilderCache.Acquire(hashBytes.Length);

      foreach (byte hashByte in hashBytes)
      {
        // "x2" gives two lowercase hex digits per byte, so 0x0A becomes "0a" and 16 bytes give 32
        // characters.
        s.Append(hashByte.ToString(@"x2"));
      }

      return StringBuilderCache.ToStringAndRelease(s);
  }

    #endregion
  }
}
