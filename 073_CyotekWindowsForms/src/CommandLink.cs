using System.ComponentModel;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A command link whose note is set through Note.
  /// </summary>
  public class CommandLink : CommandLinkEx
  {
    #region Properties

    [DefaultValue(null)]
    public string Note
    {
      get { return this.NoteText; }
      set { this.NoteText = value; }
    }

    #endregion Properties
  }
}
