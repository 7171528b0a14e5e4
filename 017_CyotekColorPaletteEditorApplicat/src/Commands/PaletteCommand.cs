/*
 * Base for palette editor commands that need the editor's settings; Settings casts the
 * application's settings to the editor settings type on every read.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [Localizable(true)]
  public abstract class PaletteCommand : ApplicationCommand<IPaletteEditorApplication>
  {
    #region Constructors

    protected PaletteCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Properties

    protected IPaletteEditorSettings Settings
    {
      get { return (IPaletteEditorSettings)this.Application.Settings; }
    }

    #endregion
  }
}
