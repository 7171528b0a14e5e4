using System;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Editor for an effect's settings, hosted by an IEffectEditorHost. Implementations own
  /// disposable UI resources.
  /// </summary>
  public interface IEffectEditor : IDisposable
  {
    #region Properties
    
    Effect Effect { get; set; }

    /// <summary>
    /// Gets or sets a reference to the effect editor host.
    /// </summary>
    IEffectEditorHost Host { get; set; }

    EffectLayoutHint LayoutHint { get; }

    #endregion

    #region Methods

    void Apply(EffectConfigToken token);

    void Initialize(EffectConfigToken token);

    void UpdateToken();

    /// <summary>
    /// When silent is true, validation must report failure through the return value without showing
    /// any dialog.
    /// </summary>
    bool ValidateToken(bool silent);
    
    #endregion
  }
}
