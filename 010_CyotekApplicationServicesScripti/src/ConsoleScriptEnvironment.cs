/*
 * Backs the script environment's clear, alert, confirm and output hooks with the console, showing
 * alerts in yellow and confirmation prompts in cyan.
 */
using System;
using Cyotek.CLI;

namespace Cyotek.ApplicationServices.Scripting
{
  public class ConsoleScriptEnvironment : ScriptEnvironment
  {
    #region Methods

    protected override void ClearScreen() =>
      Console.Clear();

    protected override void ShowAlert(string message) =>
      ConsoleWindow.WriteLine($"{message} (Press any key)", ConsoleColor.Yellow);

    protected override bool ShowConfirm(string message)
    {
      ConsoleKeyInfo key;

      // Keys are read without echo, and any key other than Y or N reprints the prompt, so only
      // those two keys end the loop.
      do
      {
        ConsoleWindow.WriteLine($"{message} (y/n)", ConsoleColor.Cyan);
        key = Console.ReadKey(true);
      } while (key.Key != ConsoleKey.Y && key.Key != ConsoleKey.N);

      return key.Key == ConsoleKey.Y;
    }

    protected override void WriteLine(string value) =>
      Console.WriteLine(value);

    #endregion Methods
  }
}
