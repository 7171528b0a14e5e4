/*
 * A setting property holding a command line, a palette format and a shell mode for palette
 * editing, edited by PaletteEditorPropertyEditor. Each setter raises OnValueChanged only on a real
 * change, so the editor's handlers writing back unchanged values raise nothing. Load and Save
 * persist the three values under keys formed from the property's Name, which must be non-empty.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.GifAnimator.ApplicationServices.PropertySystem.Editors;

namespace Cyotek.GifAnimator.ApplicationServices.PropertySystem
{
  public class PaletteEditorProperty : Property
  {
    #region Fields

    private string _commandLine;

    private ColorPaletteFormat _format;

    private PaletteEditorShellMode _mode;

    #endregion

    #region  Construction

    public PaletteEditorProperty()
      : base(null, null, false)
    {
    }

    #endregion

    #region  Properties

    public virtual string CommandLine
    {
      get => _commandLine;
      set
      {
        // String != compares contents, not references.
        if (_commandLine != value)
        {
          _commandLine = value;

          OnValueChanged(EventArgs.Empty);
        }
      }
    }

    public virtual ColorPaletteFormat Format
    {
      get => _format;
      set
      {
        if (_format != value)
        {
          _format = value;

          OnValueChanged(EventArgs.Empty);
        }
      }
    }

    public virtual PaletteEditorShellMode Mode
    {
      get => _mode;
      set
      {
        if (_mode != value)
        {
          _mode = value;

          OnValueChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region  Methods

    protected override Type GetEditorType()
    {
      return typeof(PaletteEditorPropertyEditor);
    }

    protected override void Load(ISettingsKey storage)
    {
      string propertyName;

      propertyName = Name;

      if (string.IsNullOrEmpty(propertyName))
      {
        throw new InvalidOperationException(Resources.PaletteEditorProperty_PropertyNotSet);
      }

      // Assigning through the setters means one Load can raise up to three change notifications,
      // one per value that differs. For a property named Palette the keys are Palette.CommandLine,
      // Palette.Mode and Palette.Format, with empty text, ExportImport and Native used when
      // absent.
      CommandLine = storage.GetString(propertyName + ".CommandLine", string.Empty);
      Mode = ((PaletteEditorShellMode)storage.GetEnum(propertyName + ".Mode", PaletteEditorShellMode.ExportImport));
      Format = ((ColorPaletteFormat)storage.GetEnum(propertyName + ".Format", ColorPaletteFormat.Native));
    }

    protected override void Save(ISettingsKey storage)
    {
      string propertyName;

      propertyName = Name;

      if (string.IsNullOrEmpty(propertyName))
      {
        throw new InvalidOperationException(Resources.PaletteEditorProperty_PropertyNotSet);
      }

      storage.SaveSetting(propertyName + ".CommandLine", CommandLine);
      storage.SaveSetting(propertyName + ".Mode", Mode);
      storage.SaveSetting(propertyName + ".Format", Format);
    }

    #endregion
  }
}
