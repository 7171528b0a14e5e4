/*
 * Extension methods that dump any object through ObjectDumper, to the console or a given writer,
 * with a default depth of 10 nesting levels, or capture the dump as a string.
 */
#region Using Directives

using System.IO;
using System.Text;

#endregion

namespace Cyotek
{
  /// <summary>
  /// Provides extension methods for <see cref="object"/>.
  /// </summary>
  public static class ObjectExtensions
  {
    #region Private Static Fields

    private const int _defaultDumpDepth = 10;

    #endregion

    #region Public Static Methods

    public static void Dump(this object value)
    {
      ObjectDumper.WriteWithDepth(value, _defaultDumpDepth);
    }

    public static void Dump(this object value, int depth)
    {
      ObjectDumper.WriteWithDepth(value, depth);
    }

    public static void Dump(this object value, TextWriter writer)
    {
      ObjectDumper.WriteTo(value, _defaultDumpDepth, writer);
    }

    public static void Dump(this object value, int depth, TextWriter writer)
    {
      ObjectDumper.WriteTo(value, depth, writer);
    }

    public static string ToDumpString(this object value, int depth)
    {
      StringBuilder builder;

      // The builder is written to through a StringWriter, which is disposed before the builder is
      // read.
      builder = StringBuilderCache.Acquire(16);

      using (StringWriter writer = new StringWriter(builder))
      {
        Dump(value, depth, writer);
      }

      // Removes the trailing line break left by the dumper's last WriteLine.
      builder.TrimEnd(Characters.LineBreaks);

      return builder.ToString();
    }

    public static string ToDumpString(this object value)
    {
      return value.ToDumpString(_defaultDumpDepth);
    }

    #endregion
  }
}
