/*
 * Holds one language entry, with its language key, its two names and a machine-translated flag.
 * Json attributes map each property to its serialized name, such as machine for MachineTranslated.
 */
using Cyotek.Text;

namespace Cyotek.ApplicationServices
{
  public sealed class LanguageDefinition
  {
    #region Instance Fields

    private string _language;

    private string _localName;

    private bool _machineTranslated;

    private string _name;

    #endregion Instance Fields

    #region Public Properties

    [Json("language")]
    public string Language
    {
      get { return _language; }
      set { _language = value; }
    }

    [Json("localName")]
    public string LocalName
    {
      get { return _localName; }
      set { _localName = value; }
    }

    [Json("machine")]
    public bool MachineTranslated
    {
      get { return _machineTranslated; }
      set { _machineTranslated = value; }
    }

    [Json("name")]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Formats as Name (LocalName), for example German (Deutsch); a null local name leaves empty
    /// parentheses.
    /// </summary>
    public override string ToString()
    {
      return _name + " (" + _localName + ")";
    }

    #endregion Public Methods
  }
}
