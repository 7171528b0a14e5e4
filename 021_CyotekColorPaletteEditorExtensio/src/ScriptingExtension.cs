/*
 * Binds the generic scripting extension to the editor's ScriptEnvironment, adding no members
 * beyond a parameterless constructor.
 */
using Cyotek.ColorPaletteEditor.Scripting;

namespace Cyotek.ColorPaletteEditor.Extensions.Scripting
{
  /// <summary>
  /// The base is named with global:: because the unqualified name ScriptingExtension would resolve
  /// to this same class.
  /// </summary>
  public class ScriptingExtension : global::Cyotek.ApplicationServices.Scripting.ScriptingExtension<ScriptEnvironment>
  {
    #region Constructors

    public ScriptingExtension()
    {
    }

    #endregion
  }
}
