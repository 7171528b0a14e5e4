/*
 * Builds a readable description of a FileOperation by picking a label for its Operation and
 * formatting it with the operation's paths. Copy and Move show two paths, while Create and Delete
 * show one; any other Operation value throws ArgumentOutOfRangeException.
 */
namespace Cyotek.CopyTools
{
  internal static class FileOperationExtensions
  {
    public static string GetDescription(this FileOperation field)
    {
      string result;
      switch (field.Operation)
      {
      case Operation.Copy:
        result = FormatTransfer(global::aa.tm(17171), field);
        break;
      case Operation.Move:
        result = FormatTransfer(global::aa.tm(17163), field);
        break;
      case Operation.Create:
        result = FormatSingle(global::aa.tm(17154), field);
        break;
      case Operation.Delete:
        result = FormatSingle(global::aa.tm(17275), field);
        break;
      default:
        throw new global::System.ArgumentOutOfRangeException();
      }
      return result;
    }

    private static string FormatTransfer(string text, FileOperation field)
    {
      string first;
      string second;

      // When bit value 2 of Flags is set, Destination is printed before Source; otherwise Source
      // comes first.
      if (((int)field.Flags & 2) != 0)
      {
        first = field.Destination;
        second = field.Source;
      }
      else
      {
        first = field.Source;
        second = field.Destination;
      }

      return string.Format(global::aa.tm(17264), text, first, second);
    }

    private static string FormatSingle(string text, FileOperation field)
    {
      // Source is shown when it is non-null; otherwise Destination is used.
      return string.Format(global::aa.tm(17248), text, field.Source ?? field.Destination);
    }
  }
}
