#region Using Directives

using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

#endregion

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command for initialization the 'Custom Fields' view
  /// </summary>
  [AutoLoad]
  public class ViewCustomFieldsCommand : ActivateViewCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewCustomFieldsCommand"/> class.
    /// </summary>
    public ViewCustomFieldsCommand()
      : base("customfields")
    {
      // Ctrl+5 opens this view; the view name must match the name it was registered under.
      this.Text = "&Custom Fields";
      this.SmallImageName = "library.png";
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D5;
      this.ViewName = "customfields";
    }

    #endregion
  }
}
