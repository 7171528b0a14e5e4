// Hidden string lookup of the scripting add-in (the class is missing from the part): the key reads as its text.
using System.Globalization;

namespace Cyotek.ApplicationServices.Scripting
{
  internal static class StringResources
  {
    #region Methods

    public static string GetString(int key)
    {
      return key.ToString(CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
