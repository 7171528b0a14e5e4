/*
 * Adds a SpriteSheetPacker import add-in to the host application. Outside splash startup, it
 * registers this assembly's commands and puts the import command in the File menu just after the
 * exit command, with a separator. The descriptive properties return fixed strings. Initialize
 * calls the base first, then does the menu work only when the startup mode allows it.
 */
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Slicr.ApplicationServices;

namespace Cyotek.Slicr.Extensions.SpriteSheetPackerImport
{
  public class Addin : AddinBase
  {
    #region Public Properties

    public override string Author
    {
      get { return "Sample Author"; }
    }

    public override string AuthorUri
    {
      get { return "http://www.authorsite.example"; }
    }

    public override string Description
    {
      get { return "Imports sprite and frame data from SpriteSheetPacker .ssp files"; }
    }

    public override string Title
    {
      get { return "SpriteSheetPacker Import Add-In"; }
    }

    #endregion Public Properties

    #region Public Members

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);
      
      // StartupMode is tested as flags, so any mode that includes the Splash bit skips
      // registration and menu changes.
      if ((startupMode & StartupMode.Splash) != StartupMode.Splash)
      {
        ICommandManager commandManager;

        commandManager = ServiceManager.Current.CommandManager;
        // Registers the commands found in this add-in's assembly so the command manager can return
        // the import command by type below.
        commandManager.RegisterAssembly(this.GetType().Assembly);

        IMenu fileMenu = ServiceManager.Current.Application.MainMenu.MenuItems["File"];
        // The entry goes just after the exit command; both inserts use this same index, so the
        // separator pushes the command down and ends up between the exit item and the new entry.
        int position = fileMenu.GetIndexOf(commandManager[typeof(ExitCommand)]) + 1;

        fileMenu.InsertMenuItem(position, commandManager[typeof(ImportSpriteSheetCommand)]);
        fileMenu.InsertSeparator(position);
      }
    }

    #endregion Public Members
  }
}
