#region Using Directives

using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

#endregion

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command for initialization the 'Comments' view
  /// </summary>
  [AutoLoad]
  public class ViewProjectCommentsCommand : ActivateViewCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewProjectCommentsCommand"/> class.
    /// </summary>
    public ViewProjectCommentsCommand()
      : base("comments")
    {
      // Shown as "Description", although the command and view name are "comments"; Ctrl+6 opens
      // it.
      this.Text = "&Description";
      this.SmallImageName = "description.png";
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D6;
      this.ViewName = "comments";
    }

    #endregion
  }
}
