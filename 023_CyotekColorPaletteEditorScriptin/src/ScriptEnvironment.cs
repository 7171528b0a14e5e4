/*
 * Builds the palette editor's script environment. The static constructor runs once and gathers the
 * shared type list: the fixed color and channel types, plus each public, non-abstract ColorEntry
 * subtype that TypeHelper finds. Each initialization then exposes the current application and its
 * palette as named values and registers those types.
 */
using System;
using System.Drawing;
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Scripting
{
  public class ScriptEnvironment : Cyotek.ApplicationServices.Scripting.ScriptEnvironment
  {
    #region Fields

    /// <summary>
    /// Cached array shared by every instance, so the type search runs only once.
    /// </summary>
    private static readonly Type[] _types;

    #endregion

    #region Constructors

    static ScriptEnvironment()
    {
      System.Collections.Generic.List<Type> types;

      types = new System.Collections.Generic.List<Type>
      {
        typeof(Color),
        typeof(RgbaChannel),
        typeof(HslChannel),
        typeof(CmyChannel),
        typeof(CmykChannel),
      };

      types.AddRange(TypeHelper.FindTypes(t => t.IsPublic && !t.IsAbstract && t.IsAssignableTo<ColorEntry>()));

      _types = types.ToArray();
    }

    #endregion

    #region Methods

    protected override void InitializeEnvironment()
    {
      base.InitializeEnvironment();

      this.AddValue("Application", (IPaletteEditorApplication)ServiceManager.Current.Application);
      // The palette is read from the application when this runs.
      this.AddValue("Palette", ((IPaletteEditorApplication)ServiceManager.Current.Application).Palette);

      for (int i = 0; i < _types.Length; i++)
      {
        this.AddType(_types[i]);
      }
    }

    #endregion
  }
}
