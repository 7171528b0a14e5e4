/*
 * Provides a generic add-in that registers the script environment type T and builds the scripting
 * user interface. When started with menus, it adds the macro commands and an immediate pane view.
 * It also inserts a macros submenu into a main menu, placing it after a named item when one is
 * found.
 */
#region Using Directives

using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using Cyotek.ApplicationServices.Scripting.Commands;

#endregion

namespace Cyotek.ApplicationServices.Scripting
{
  public abstract class ScriptingExtension<T> : AddinBase where T : ScriptEnvironment, new()
  {
    #region Properties

    public override string Author
    {
      get { return StringResources.GetString(15377); }
    }

    public override string AuthorUri
    {
      get { return StringResources.GetString(14626); }
    }

    public override string Description
    {
      get { return StringResources.GetString(14662); }
    }

    public override string Title
    {
      get { return StringResources.GetString(14718); }
    }

    #endregion

    #region Methods

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // The bitwise test needs every flag in MenusAndStatusStrip to be set; if any is missing,
      // nothing is registered at all.
      if ((startupMode & StartupMode.MenusAndStatusStrip) == StartupMode.MenusAndStatusStrip)
      {
        ICommandManager commandManager;
        IMenu menu;
        int index;

        // register the environment

        ScriptingEnvironment.Type = typeof(T);

        // create the menus

        commandManager = ServiceManager.Current.CommandManager;
        commandManager.Add(new MacrosCommand());
        commandManager.Add(new MacroEditorCommand());

        // create the macros menu

        IApplication app = this.Application;

        app.Views.Add(new ImmediatePane());

        menu = app.MainMenu.MenuItems[StringResources.GetString(15013)];

        index = menu.MenuItems.IndexOf(StringResources.GetString(14984));

        // If the named item is at index 3, the submenu goes in at 4, just after it. If the item is
        // not found in a menu of 10 items, index becomes 9.
        if (index != -1)
        {
          index++;
        }
        else
        {
          index = menu.MenuItems.Count - 1;
        }

        IMenu macrosMenu;

        macrosMenu = menu.InsertMenu(index, StringResources.GetString(15023), string.Empty);
        macrosMenu.Text = TranslationProvider.TranslateWithFallback(StringResources.GetString(15023), 'm', StringResources.GetString(15045));

        macrosMenu.AddMenuItem(commandManager[typeof(MacrosCommand)]);
        macrosMenu.AddSeparator();
        macrosMenu.AddMenuItem(commandManager[typeof(MacroEditorCommand)]);
      }
    }

    #endregion
  }
}
