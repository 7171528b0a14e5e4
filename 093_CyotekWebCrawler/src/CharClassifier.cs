/*
 * Classifies characters by fixed ASCII code ranges only, so letters, digits and whitespace outside
 * ASCII never match; each method compares the char's numeric code with the byte constants.
 */
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Cyotek.Web.Crawler;
using System.Security.Cryptography;

namespace Cyotek.Web.Crawler
{
  internal static class CharClassifier
  {
    #region Private Constants

    private const byte MaxAscii = 127;

    private const byte MinAscii = 0;

    private const byte CarriageReturn = 13;

    private const byte Nine = 57;

    private const byte Zero = 48;

    private const byte FormFeed = 12;

    private const byte LineFeed = 10;

    private const byte LowerZ = 122;

    private const byte LowerA = 97;

    private const byte Space = 32;

    private const byte Tab = 9;

    private const byte UpperZ = 90;

    private const byte UpperA = 65;

    #endregion

    #region Methods

    public static bool IsLetter(char e)
    {
      // Checks the ranges 65–90 and 97–122, so 'é' (233) falls in neither and returns false.
      return e >= UpperA && e <= UpperZ || e >= LowerA && e <= LowerZ;
    }

    public static bool IsAlphanumeric(char e)
    {
      return e >= UpperA && e <= UpperZ || e >= LowerA && e <= LowerZ || e >= Zero && e <= Nine;
    }

    public static bool IsAscii(char e)
    {
      // A char is never below zero, so only the upper bound of 127 decides the result.
      return e >= MinAscii && e <= MaxAscii;
    }

    public static bool IsDigit(char e)
    {
      return e >= Zero && e <= Nine;
    }

    public static bool IsLowerCase(char e)
    {
      return e >= LowerA && e <= LowerZ;
    }

    public static bool IsUpperCase(char e)
    {
      return e >= UpperA && e <= UpperZ;
    }

    public static bool IsWhiteSpace(char e)
    {
      // Only these five codes count, so vertical tab and non-breaking space return false.
      return e == Space || e == Tab || e == LineFeed || e == CarriageReturn || e == FormFeed;
    }

    #endregion
  }
}
