/*
 * One editable option with a name, display text, description, hint, flags and layout hints. Its
 * value and default are typed object, and it has a read-only state. It inherits a dirty flag from
 * IChanged, can depend on another property, names its editor type, and loads or saves its value
 * through an ISettingsKey.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IProperty : IChanged
  {
    #region  Events

    event EventHandler IsReadOnlyChanged;

    event EventHandler ValueChanged;
    #endregion

    #region  Properties

    AutoSizeStrategy CustomAutoSizeStrategy { get; set; }

    object DefaultValue { get; set; }

    IProperty DependsOn { get; set; }

    string Description { get; set; }

    Type EditorType { get; }

    PropertyFlags Flags { get; set; }

    string HintText { get; set; }

    bool IsReadOnly { get; set; }

    string Name { get; set; }

    IPropertyCategory Parent { get; set; }

    string Text { get; set; }

    PropertyTextLayoutHint TextLayout { get; set; }

    object Value { get; set; }
    #endregion

    #region  Methods

    void Load(ISettingsKey storage);

    void Save(ISettingsKey storage);
    #endregion
  }
}
