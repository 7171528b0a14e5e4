using System;

namespace Cyotek.CLI
{
  /// <summary>
  /// Helper class for working with console output
  /// </summary>
  public static class ConsoleWindow
  {
    #region Constants

    /// <summary>
    /// The WriteError methods set red directly rather than reading this constant.
    /// </summary>
    public const ConsoleColor ErrorColor = ConsoleColor.Red;

    #endregion

    #region Methods

    /// <summary>
    ///   Writes the specified value to the console.
    /// </summary>
    /// <param name="value">The value to write</param>
    /// <param name="color">The color to use.</param>
    public static void Write(string value, ConsoleColor color)
    {
      ConsoleColor previousColor;

      // The previous colour is restored after writing, so callers keep their own colour; an
      // exception from the write would leave the new colour set.
      previousColor = Console.ForegroundColor;
      Console.ForegroundColor = color;

      Console.Write(value);

      Console.ForegroundColor = previousColor;
    }

    /// <summary>
    ///   Writes an exception to the console.
    /// </summary>
    /// <param name="ex">The exception to write.</param>
    public static void WriteError(Exception ex)
    {
      WriteError(ex.ToString());
    }

    /// <summary>
    ///   Writes an error message to the console.
    /// </summary>
    /// <param name="message">The message to write.</param>
    public static void WriteError(string message)
    {
      ConsoleColor previousColor;

      previousColor = Console.ForegroundColor;
      Console.ForegroundColor = ConsoleColor.Red;
      // Errors go to standard error, so redirecting standard output does not hide them.
      Console.Error.WriteLine(message);

      Console.ForegroundColor = previousColor;
    }

    /// <summary>
    ///   Writes the specified message to the console.
    /// </summary>
    /// <param name="message">The message to write.</param>
    /// <param name="color">The color to use.</param>
    public static void WriteLine(string message, ConsoleColor color)
    {
      ConsoleColor previousColor;

      previousColor = Console.ForegroundColor;
      Console.ForegroundColor = color;

      Console.WriteLine(message);

      Console.ForegroundColor = previousColor;
    }

    /// <summary>
    /// Success messages are written to standard error in green, alongside errors and warnings, so
    /// they stay apart from any data sent to standard output.
    /// </summary>
    public static void WriteSuccess(string message)
    {
      ConsoleColor previousColor;

      previousColor = Console.ForegroundColor;
      Console.ForegroundColor = ConsoleColor.Green;
      Console.Error.WriteLine(message);

      Console.ForegroundColor = previousColor;
    }

    /// <summary>
    ///   Writes a warning message to the console.
    /// </summary>
    /// <param name="message">The message to write.</param>
    public static void WriteWarning(string message)
    {
      ConsoleColor previousColor;

      previousColor = Console.ForegroundColor;
      Console.ForegroundColor = ConsoleColor.Yellow;
      Console.Error.WriteLine(message);

      Console.ForegroundColor = previousColor;
    }

    #endregion
  }
}
