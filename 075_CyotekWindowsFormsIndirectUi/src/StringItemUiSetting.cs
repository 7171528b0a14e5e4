/*
 * Extends the string setting so that its value is picked from a list of entries. It always reports
 * the combo editor as its editor type, whatever MultiLine holds, and it hides MultiLine from the
 * designer and from code completion.
 */
using System.ComponentModel;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class StringItemUiSetting : StringUiSetting
  {
    #region Fields

    private Collections.Collection<StringItemEntry> items;

    #endregion

    #region Public Constructors

    public StringItemUiSetting()
    {
      // Created here so that Items is non-null on a new instance; the setter can still replace it,
      // including with null.
      this.items = new Collections.Collection<StringItemEntry>();
    }

    #endregion

    #region Public Properties

    public override System.Type EditorType
    {
      get { return typeof(Editors.StringItemComboEditor<StringItemUiSetting>); }
    }

    public Collections.Collection<StringItemEntry> Items
    {
      get { return this.items; }
      set
      {
        this.UpdateAssignment(ref this.items, value, nameof(Items));
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public override bool MultiLine
    {
      get { return base.MultiLine; }
      set { base.MultiLine = value; }
    }

    #endregion
  }
}
