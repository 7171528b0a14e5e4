/*
 * Holds a two-letter language code alongside a public string-to-string dictionary; the class only
 * stores these and does no work with them itself.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyotek
{
  public class LanguageData

  {
    private string _twoLetterLanguageCode;

    #region Fields

    public readonly Dictionary<string, string> Dictionary = new Dictionary<string, string>();

    #endregion Fields

    #region Properties

    public string TwoLetterLanguageCode
    {
      get { return this._twoLetterLanguageCode; }
      set { this._twoLetterLanguageCode = value; }
    }

    #endregion Properties
  }
}
