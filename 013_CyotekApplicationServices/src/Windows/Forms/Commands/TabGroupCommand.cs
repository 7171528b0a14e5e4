/*
 * Moves the active document into a new tab group beside or below the existing document pane.
 * CreateTabGroup needs the application window to be a WindowsFormsApplicationWindow and the active
 * document's host to be a dockable form; if either is missing, or no document pane exists, nothing
 * happens.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms.Docking;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public abstract class TabGroupCommand : WindowComponentCommand
  {
    #region Fields

    private readonly Orientation _orientation;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TabGroupCommand"/> class.
    /// </summary>
    /// <param name="application">The application host.</param>
    protected TabGroupCommand(IApplication application, string name, Orientation orientation)
      : base(application, name, WindowType.Document)
    {
      _orientation = orientation;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      this.CreateTabGroup();
    }

    protected virtual void CreateTabGroup()
    {
      WindowsFormsApplicationWindow window;
      IDockableForm activeDocument;

      window = this.Application.GetApplicationWindow() as WindowsFormsApplicationWindow;

      if (window != null)
      {
        // The active document is cast to IWindowComponent to reach its host, since the host form,
        // not the document object, is what the docking panel moves.
        activeDocument = ((IWindowComponent)this.Application.ActiveDocument).Host as IDockableForm;

        if (activeDocument != null)
        {
          DockPane destinationPane;
          DockPaneAlignment alignment;

          destinationPane = window.DockPanel.Panes.Find(DockState.Document);

          if (destinationPane != null)
          {
            // Vertical orientation puts the new group to the right and any other value puts it
            // below; 0.5 splits the space in half.
            alignment = _orientation == Orientation.Vertical ? DockPaneAlignment.Right : DockPaneAlignment.Bottom;

            activeDocument.DockingHandler.Show(destinationPane, alignment, 0.5d);
          }
        }
      }
    }

    #endregion Methods
  }
}
