/*
 * Checks whether a palette can be written by a chosen serializer, and tells the user about any
 * problems before export. A color count outside the target's limits is an error that blocks the
 * export and shows a message. A change of primary color types, or swatch names that the target
 * format would drop, is a warning the user can accept or cancel. Warnings are only checked when
 * the count is valid, the target differs from the palette's source serializer, and that source is
 * not null.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using ColorCollection = Cyotek.Drawing.ColorCollection;

namespace Cyotek.ColorPaletteEditor.Client
{
  internal static class PaletteExportValidator
  {
    #region Public Methods

    public static bool ValidateExport(ColorContainerSerializer serializer, ColorContainerSerializer sourceSerializer, ColorCollection colors)
    {
      StringBuilder sb;
      int minimum;
      int maximum;
      bool countError;
      bool result;

      sb = StringBuilderCache.Acquire(16);

      minimum = serializer.Minimum;
      maximum = serializer.Maximum;

      if (!colors.Count.Between(minimum, maximum))
      {
        int count;

        count = colors.Count;

        // Equal limits mean the format needs an exact count, so the shorter message is used. For
        // example, a minimum and maximum of 256 with 10 colors formats 256 and 10.
        sb.AppendLine(minimum != maximum
                        ? string.Format(TranslationProvider.Translate(Constants.ColorCountRangeError), minimum, maximum, count)
                        : string.Format(TranslationProvider.Translate(Constants.ColorCountExactError), maximum, count));

        countError = true;
      }
      else
      {
        countError = false;
      }

      if (!countError && !ReferenceEquals(serializer, sourceSerializer) && !ReferenceEquals(sourceSerializer, null))
      {
        if (!sourceSerializer.PrimaryColorTypes.SequenceEqual(serializer.PrimaryColorTypes))
        {
          sb.AppendLine(TranslationProvider.Translate(Constants.ColorTypeMismatchWarning));
        }

        if (HasUnsupportedEntries(colors, serializer.FormatSupport, FormatSupport.SwatchNames, entry => !string.IsNullOrEmpty(entry.Name)))
        {
          sb.AppendLine(TranslationProvider.Translate(Constants.ColorNamesLostWarning));
        }
      }

      result = true;

      if (sb.Length != 0)
      {
        string message;

        message = TranslationProvider.TranslateFormat(Constants.ExportIssuesMessage, sb.ToString());

        if (!countError)
        {
          result = MessageWindow.Confirm(TranslationProvider.TranslateFormat(Constants.ExportConfirmMessage, message), TranslationProvider.Translate(Constants.ExportValidationTitle));
        }
        else
        {
          MessageWindow.Show(message, TranslationProvider.Translate(Constants.ExportValidationTitle), MessageBoxIcon.Hand);
          result = false;
        }
      }

      StringBuilderCache.Release(sb);

      return result;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// True only when the target lacks the feature flag and at least one entry matches the
    /// predicate. The loop stops at the first match, and an empty collection gives false.
    /// </summary>
    private static bool HasUnsupportedEntries(ColorCollection colors, FormatSupport supported, FormatSupport feature, Predicate<ColorEntry> predicate)
    {
      bool result;

      result = false;

      if ((supported & feature) == 0)
      {
        foreach (ColorEntry entry in colors)
        {
          if (predicate(entry))
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    #endregion
  }
}
