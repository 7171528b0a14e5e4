/*
 * Inserts window-activation commands into a command bar. The first nine commands created in the
 * process get Ctrl plus digit shortcuts.
 */
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public static class CommandBarItemsExtensions
  {
    /// <summary>
    /// This counter is shared by all command bars for the life of the process and is never reset.
    /// </summary>
    private static int _activateWindowCommandCount;

    public static ActivateWindowCommand InsertActivateWindowCommand(this ICommandBarItems items, int index, string windowName, string typeId, char accelerator)
    {
      ActivateWindowCommand command;

      _activateWindowCommandCount++;

      command = new ActivateWindowCommand(items.Application, windowName, typeId);

      // A mnemonic already in the text is kept; otherwise the accelerator character is added.
      if (!StringExtensions.HasMnemonic(command.Text))
      {
        command.Text = StringExtensions.AddMnemonic(command.Text, accelerator);
      }

      // The counter is incremented before this test, so counts 1 to 9 map to Keys.D1 through
      // Keys.D9 (Keys.D0 + 3 is Keys.D3). The tenth command onward gets no shortcut.
      if (_activateWindowCommandCount < 10)
      {
        command.ShortcutKeys = Keys.Control | (Keys.D0 + _activateWindowCommandCount);
      }

      items.Insert(index, command);

      return command;
    }
  }
}
