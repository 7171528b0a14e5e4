/*
 * Describes a plain string setting whose editor type is chosen by the MultiLine flag.
 */
namespace Cyotek.Windows.Forms.IndirectUi
{
  public class StringUiSetting : UiSetting
  {
    #region Fields

    private bool multiLine;

    #endregion

    #region Public Properties

    public override System.Type EditorType
    {
      get
      {
        // Only read when the base Editor getter first creates the editor. Once an editor is
        // cached, changing MultiLine does not swap it until Editor is set to null.
        return this.MultiLine
                 ? (System.Type)typeof(Editors.StringUiSettingEditor<StringUiSetting>)
                 : typeof(Editors.StringSettingEditor<StringUiSetting>);
      }
    }

    public virtual bool MultiLine
    {
      get { return this.multiLine; }
      set
      {
        this.UpdateAssignment(ref this.multiLine, value, nameof(MultiLine));
      }
    }

    public string Value
    {
      get { return this.GetValue<string>(); }
      set { this.SetValue(value); }
    }

    #endregion
  }
}
