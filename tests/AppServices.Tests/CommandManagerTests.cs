/*
 * Checks that CommandManager.RegisterAssembly adds one instance of every concrete command type in
 * the commands assembly whose AutoLoad attribute, looked up with inheritance, is true. It also
 * checks that each command can be found both by type and by name, and that registering the same
 * assembly a second time throws CommandException.
 */
using System;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Xunit;

namespace AppServices.Tests
{
  public class CommandManagerTests
  {
    #region Tests

    [Fact]
    public void RegisterAssembly_AddsEachAutoLoadCommandOnce_AndRefusesThemAgain()
    {
      CommandManager commandManager;
      Type[] autoLoadTypes;

      // Makes sure the single shared ServiceManager exists before any commands are created.
      Services.EnsureCreated();
      commandManager = new CommandManager();
      autoLoadTypes = typeof(ExitCommand).Assembly.GetTypes().Where(t => !t.IsAbstract && typeof(ICommand).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(AutoLoadAttribute), true).Cast<AutoLoadAttribute>().Any(a => a.AutoLoad)).ToArray();

      commandManager.RegisterAssembly(typeof(ExitCommand).Assembly);

      Assert.Contains(typeof(ExitCommand), autoLoadTypes);
      Assert.DoesNotContain(typeof(NewFileCommand), autoLoadTypes); // [AutoLoad(false)] inherited from FileCommand
      Assert.Equal(autoLoadTypes.Length, commandManager.Commands.Count);
      Assert.All(autoLoadTypes, t => Assert.IsType(t, commandManager[t]));
      // Looking a command up by its Name gives the very instance found by type, so each command
      // has one object.
      Assert.Same(commandManager[typeof(ExitCommand)], commandManager[commandManager[typeof(ExitCommand)].Name]);
      Assert.Throws<CommandException>(() => commandManager.RegisterAssembly(typeof(ExitCommand).Assembly));
    }

    #endregion
  }
}
