/*
 * Runs the host's base initialisation, then adds the preview-image commands to the interface, but
 * only when the startup mode includes the user-interface flag. Inside that branch, the commands in
 * this assembly are registered with the command manager first, because every later lookup depends
 * on that registration. The create command is appended after a separator to the Images menu and
 * the palette toolbar. The copy command is inserted directly after the existing
 * EditorCopyImageCommand entry in both the Edit menu and the editor toolbar.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  public sealed class PreviewImageExtension : AddinBase
  {
    #region Public Properties

    public override string Author => "Cyotek Ltd";

    public override string AuthorUri => "https://publisher.example";

    public override string Description => @"Allows the current palette to be used to generate a preview image";

    public override string Title => "Generate Preview Image";

    #endregion

    #region Public Methods

    public override void Initialize(global::System.ComponentModel.Design.ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // A bit test rather than equality, so combined startup modes that include UserInterface also
      // add the menus and toolbars.
      if ((startupMode & StartupMode.UserInterface) == StartupMode.UserInterface)
      {
        IApplication application;
        IMenu mainMenu;
        IToolbarCollection toolbars;
        ICommandManager commandManager;

        application = ServiceManager.Current.Application;
        mainMenu = application.MainMenu;
        toolbars = application.Toolbars;
        commandManager = ServiceManager.Current.CommandManager;

        // Must come before the commandManager[...] lookups below, which resolve commands from this
        // assembly by type.
        commandManager.RegisterAssembly(this.GetType().Assembly);

        // Palette menu
        {
          IMenu paletteMenu;

          paletteMenu = mainMenu.MenuItems["Images"];
          paletteMenu.AddSeparator();
          paletteMenu.AddMenuItem(commandManager[typeof(CreatePreviewImageCommand)]);
        }

        // Edit menu
        {
          IMenu editMenu;

          editMenu = mainMenu.MenuItems["Edit"];
          // The copy-preview command is placed one position after the existing copy-image command.
          editMenu.InsertMenuItem(editMenu.GetIndexOf(commandManager["EditorCopyImageCommand"]) + 1, commandManager[typeof(CopyPreviewImageCommand)]);
        }

        // palette
        {
          IToolbar paletteToolbar;

          paletteToolbar = toolbars["palette"];
          paletteToolbar.AddSeparator();
          paletteToolbar.AddButton(commandManager[typeof(CreatePreviewImageCommand)]);
        }

        // editor
        {
          IToolbar editorToolbar;

          editorToolbar = toolbars["editor"];
          editorToolbar.InsertButton(editorToolbar.GetIndexOf(commandManager["EditorCopyImageCommand"]) + 1, commandManager[typeof(CopyPreviewImageCommand)]);
        }
      }
    }

    #endregion
  }
}
