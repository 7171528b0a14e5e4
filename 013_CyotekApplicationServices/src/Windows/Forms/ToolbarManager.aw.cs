/*
 * Builds the application's standard toolbar on initialization. It adds a bar to the application's
 * command bars and fills it with document, print and edit commands.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Properties;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Manages the application toolbars.
  /// </summary>
  public class ToolbarManager : CommandBarManager
  {
    #region  Constructors 

    public ToolbarManager(IApplication application)
      : base(application)
    {
    }

    #endregion

    #region  Methods 

    /// <summary>
    /// Creates only the standard toolbar; subclasses override this to add more bars.
    /// </summary>
    public override void Initialize()
    {
      this.CreateStandardToolbar();
    }

    protected virtual ICommandBar CreateStandardToolbar()
    {
      ICommandBar result;

      result = this.Application.CommandBars.Add(Resources.BarsStandardLabel);
      this.FillStandardToolbar(result.Items);

      return result;
    }

    /// <summary>
    /// Subclasses can override this to change the items while keeping the bar creation in
    /// CreateStandardToolbar.
    /// </summary>
    protected virtual void FillStandardToolbar(ICommandBarItems items)
    {
      items.Add<NewDocumentCommand>();
      items.Add<OpenDocumentCommand>();
      items.Add<SaveActiveDocumentCommand>();
      items.Add<PrintApplicationActionCommand>(true);
      items.Add<EditCutCommand>(true);
      items.Add<EditCopyCommand>();
      items.Add<EditPasteCommand>();
      items.Add<EditDeleteCommand>();
    }

    #endregion
  }
}
