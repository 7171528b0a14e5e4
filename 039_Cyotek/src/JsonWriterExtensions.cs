using System.Collections.Generic;
using Cyotek.Text;

namespace Cyotek
{
  /// <summary>
  /// Writes a property only when its value differs from the default (default(T) unless one is given),
  /// so a reader that leaves missing properties at their defaults gets the same values back.
  /// </summary>
  internal static class JsonWriterExtensions
  {
    #region Static Methods

    public static void WriteDefaultProperty<T>(this IJsonWriter writer, string key, T value)
    {
      writer.WriteDefaultProperty(key, value, default(T));
    }

    public static void WriteDefaultProperty<T>(this IJsonWriter writer, string key, T value, T defaultValue)
    {
      if (!EqualityComparer<T>.Default.Equals(value, defaultValue))
      {
        writer.WriteKey(key);
        writer.WriteValue(value);
      }
    }

    #endregion
  }
}
