/*
 * A setting property holding an image box grid size and a grid scheme name, edited by
 * GridSchemePropertyEditor. Each setter raises OnValueChanged only when the value actually
 * changes, and Load and Save persist both values under keys derived from the property's Name,
 * which must be non-empty.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.GifAnimator.ApplicationServices.PropertySystem.Editors;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.PropertySystem
{
  public class GridSchemeProperty : Property
  {
    #region Fields

    private ImageBoxGridScale _gridSize;

    private string _schemeName;

    #endregion

    #region  Construction

    public GridSchemeProperty()
      : base(null, null, false)
    {
    }

    #endregion

    #region  Properties

    public virtual ImageBoxGridScale GridSize
    {
      get => _gridSize;
      set
      {
        if (_gridSize != value)
        {
          _gridSize = value;

          OnValueChanged(EventArgs.Empty);
        }
      }
    }

    public virtual string SchemeName
    {
      get => _schemeName;
      set
      {
        // The static string.Equals compares ordinally and treats two nulls as equal, so going from
        // null to null raises no event.
        if (!string.Equals(_schemeName, value))
        {
          _schemeName = value;

          OnValueChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region  Methods

    protected override Type GetEditorType()
    {
      return typeof(GridSchemePropertyEditor);
    }

    protected override void Load(ISettingsKey storage)
    {
      string propertyName;

      propertyName = this.Name;

      if (string.IsNullOrEmpty(propertyName))
      {
        throw new InvalidOperationException(Resources.GifOptimizationLevelPropertyEditor_PropertyNotSet);
      }

      // For a property named Grid the keys are Grid.Size and Grid.Scheme; when a setting is
      // absent, Large and Default are used.
      this.GridSize = storage.GetEnum(propertyName + ".Size", ImageBoxGridScale.Large);
      this.SchemeName = storage.GetString(propertyName + ".Scheme", "Default");
    }

    protected override void Save(ISettingsKey storage)
    {
      string propertyName;

      propertyName = this.Name;

      if (string.IsNullOrEmpty(propertyName))
      {
        throw new InvalidOperationException(Resources.GifOptimizationLevelPropertyEditor_PropertyNotSet);
      }

      // Uses the same keys as Load, so a saved value is read back by the next Load.
      storage.SaveSetting(propertyName + ".Size", this.GridSize);
      storage.SaveSetting(propertyName + ".Scheme", this.SchemeName);
    }

    #endregion
  }
}
