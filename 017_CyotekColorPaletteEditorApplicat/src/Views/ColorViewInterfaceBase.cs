/*
 * Maps Copy, Cut, Paste and Delete onto the application's current palette, using three overridable
 * hooks to learn and set the selected color and index. The base hooks throw NotSupportedException,
 * so a derived view must override each hook that the actions it receives will call.
 */
#region Usings

using System;
using System.Drawing;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

#endregion Usings

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views;

public class ColorViewInterfaceBase : PaletteEditorView, IActionProcessor
{

  #region Methods

  protected virtual Color GetSelectedColor()
  {
    throw new NotSupportedException();
  }

  protected virtual int GetSelectedColorIndex()
  {
    throw new NotSupportedException();
  }

  protected virtual void SetSelectedColorIndex(int index)
  {
    throw new NotSupportedException();
  }

  /// <summary>
  /// Returns true when the action changed or copied something, and false otherwise.
  /// </summary>
  bool IActionProcessor.Execute(ApplicationAction e)
  {
    IPaletteEditorApplication app = Application;

    ColorPalette palette = app.Palette;

    ColorEntry color;

    int index;

    bool result = false;

    switch (e)
    {
      case ApplicationAction.Copy:
        result = true;
        ClipboardHelpers.CopyText(GetSelectedColor().ToString(@"*"));
        break;

      case ApplicationAction.Cut:
        result = true;

        ClipboardHelpers.CopyText(GetSelectedColor().ToString(@"*"));
        // Cut first copies the selected color, then removes it at the selected index.
        palette.RemoveAt(GetSelectedColorIndex());
        break;

      case ApplicationAction.Paste:
        if (!ClipboardHelpers.HasText())
        {
          break;
        }

        string text = ClipboardHelpers.GetText();
        Color pasted;

        try
        {
          pasted = ColorHelpers.FromString(text);
        }
        catch (Exception ex)
        {
          // A parse failure is shown to the user and treated as empty, so nothing is pasted.
          MessageWindow.Show(ex);
          pasted = Color.Empty;
        }

        // A color with all four components zero is ignored, like an empty one.
        if (pasted.IsEmpty || pasted is { A: 0, B: 0, R: 0, G: 0 })
        {
          break;
        }

        color = new Rgba8Color(pasted);

        palette.Add(color);
        // The pasted entry is appended and selected; for example, a palette of 5 entries grows to
        // 6 and index 5 is selected.
        app.SelectedColorIndex = palette.Count - 1;
        result = true;
        break;

      case ApplicationAction.Delete:
        index = GetSelectedColorIndex();

        if (index == -1)
        {
          break;
        }

        palette.RemoveAt(index);

        if (palette.Count != 0)
        {
          // The next entry slides into the deleted slot, unless the last entry was removed. With 4
          // entries, deleting index 3 leaves 3 entries and selects index 2, while deleting index 1
          // selects index 1. If the palette becomes empty, the selection is left unchanged.
          app.SelectedColorIndex = index < palette.Count ? index : index - 1;
          SetSelectedColorIndex(app.SelectedColorIndex);
        }

        result = true;
        break;

      default:
        result = false;
        break;
    }

    return result;
  }

  #endregion Methods

  #region Constructors

  public ColorViewInterfaceBase()
  {
  }

  #endregion Constructors
}
