/*
 * Base for drop-down list commands in the palette editor; Application fetches the current
 * application from the service manager on every read and casts it.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [Localizable(true)]
  public abstract class PaletteListCommand : ListCommandBase
  {
    #region Constructors

    protected PaletteListCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Properties

    public IPaletteEditorApplication Application
    {
      get { return (IPaletteEditorApplication)ServiceManager.Current.Application; }
    }

    #endregion
  }
}
