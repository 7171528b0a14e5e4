using System.ComponentModel;

namespace Cyotek.ApplicationServices.ResourceManager
{
  /// <summary>
  /// Raised when the preset bar saves a preset; Cancel starts true and is cleared only once the preset is saved
  /// under PresetName.
  /// </summary>
  public class SavePresetEventArgs : CancelEventArgs
  {
    #region Constructors

    public SavePresetEventArgs()
      : base(true)
    {
    }

    #endregion

    #region Properties

    public string PresetName { get; set; }

    #endregion
  }
}
