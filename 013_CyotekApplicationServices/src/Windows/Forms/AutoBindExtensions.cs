using System;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal static class AutoBindExtensions
  {
    public static bool IsAutoBindEnabled(this Type type)
    {
      bool result;

      if (Attribute.IsDefined(type, typeof(AutoBindAttribute)))
      {
        // The inherit flag is true here while Attribute.IsDefined is given no inherit argument;
        // the first matching attribute decides.
        result = ((AutoBindAttribute)type.GetCustomAttributes(typeof(AutoBindAttribute), true)[0]).AutoBind;
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Determines whether the command should be auto mapped on bindded forms.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns>
    /// <c>true</c> if the command should be auto mapped; otherwise <c>false</c>.
    /// </returns>
    public static bool IsAutoBindCommand(this ICommand command)
    {
      bool result;

      // A null command is never auto-bound.
      result = command != null && IsAutoBindEnabled(command.GetType());

      return result;
    }
  }
}
