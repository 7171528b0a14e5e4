/*
 * Holds one language entry read from JSON fields language, localName, machine and name.
 */
using Cyotek.Text;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public sealed class LanguageDefinition
  {
    #region Public Properties

    [Json("language")]
    public string Language { get; set; }

    [Json("localName")]
    public string LocalName { get; set; }

    [Json("machine")]
    public bool MachineTranslated { get; set; }

    [Json("name")]
    public string Name { get; set; }

    #endregion

    #region Public Methods

    public override string ToString()
    {
      // Name "German" with LocalName "Deutsch" gives "German (Deutsch)".
      return $"{this.Name} ({this.LocalName})";
    }

    #endregion
  }
}
