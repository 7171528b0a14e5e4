/*
 * File name setting that keeps the path as a string Value plus three dialog options: default
 * extension, title and filter. The option setters pass the backing field by reference to
 * UpdateAssignment together with the property name, while Value goes through SetValue like the
 * other settings.
 */
using System;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class FileNameUiSetting : UiSetting
  {
    #region Fields

    private string _defaultExtension;

    private string _dialogTitle;

    private string _filter;

    #endregion

    #region Properties

    public string DefaultExtension
    {
      get { return _defaultExtension; }
      set { this.UpdateAssignment(ref _defaultExtension, value, nameof(DefaultExtension)); }
    }

    public string DialogTitle
    {
      get { return _dialogTitle; }
      set { this.UpdateAssignment(ref _dialogTitle, value, nameof(DialogTitle)); }
    }

    public override Type EditorType
    {
      get { return typeof(Editors.FileNameEditor<FileNameUiSetting>); }
    }

    public string Filter
    {
      get { return _filter; }
      set { this.UpdateAssignment(ref _filter, value, nameof(Filter)); }
    }

    public string Value
    {
      get { return this.GetValue<string>(); }
      set { this.SetValue(value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns Value unchanged, so the text is null whenever Value is null rather than a
    /// placeholder as in the font setting.
    /// </summary>
    public override string ToString()
    {
      return this.Value;
    }

    #endregion
  }
}
