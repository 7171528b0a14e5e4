#region Using Directives

using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

#endregion

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command for initialization the 'Templates' view
  /// </summary>
  [AutoLoad]
  public class ViewTemplateEditorCommand : ActivateViewCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewTemplateEditorCommand"/> class.
    /// </summary>
    public ViewTemplateEditorCommand()
      : base("templates")
    {
      this.Text = "&Project Templates";
      this.SmallImageName = "project.png";
      // Ctrl+2 opens the templates view; the view name must match the name it was registered
      // under.
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D2;
      this.ViewName = "templates";
    }

    #endregion
  }
}
