/*
 * Describes a setting whose value is an array of strings, edited by a multiline list editor.
 * Reading Value returns an empty array instead of null when nothing is stored.
 */
using Cyotek.Collections;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class StringListUiSetting : UiSetting
  {
    #region Public Properties

    public override System.Type EditorType
    {
      get { return typeof(Editors.MultilineStringListEditor<StringListUiSetting>); }
    }

    public string[] Value
    {
      get { 
        string[] result;

        result = this.GetValue<string[]>();

        if (result == null)
        {
          result = EmptyArray<string>.Empty;
        }

        return result;
      }
      set { this.SetValue(value); }
    }

    #endregion
  }
}
