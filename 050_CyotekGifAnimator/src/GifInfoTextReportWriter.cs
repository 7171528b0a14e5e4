/*
 * Turns report records into one line each, "label: value", or just the label when the value is
 * empty, and writes the text to the stream as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Cyotek.Collections;

namespace Cyotek.GifAnimator
{
  /// <summary>
  /// Provides a <see cref="IGifInfoReportWriter"/> instance that writes <see cref="GifInfoReport"/> generated reports in to a simple text
  /// sytle format.
  /// </summary>
  public sealed class GifInfoTextReportWriter : IGifInfoReportWriter
  {
    #region  IGifInfoReportWriter Interface

    void IGifInfoReportWriter.WriteReport(Stream stream, IList<Pair<string, string>> records)
    {
      StringBuilder report;
      StringBuilder builder;

      builder = new StringBuilder();

      foreach (Pair<string, string> record in records)
      {
        report = StringBuilderCache.Acquire(16);
        report.Append(record.Item1);

        if (!string.IsNullOrEmpty(record.Item2))
        {
          report.Append(": ");

          // Values containing NUL characters, such as raw application extension data, are shown as
          // space-separated hex bytes of their ASCII encoding, so "AB\0" becomes "41 42 00".
          if (!Enumerable.Contains(record.Item2, '\0'))
          {
            report.Append(record.Item2);
          }
          else
          {
            report.AppendFormat("{0}", string.Join(" ", ArrayExtensions.ToArray(Encoding.ASCII.GetBytes(record.Item2).Select(e => e.ToString("X2")))));
          }
        }

        report.AppendLine();
        builder.Append(StringBuilderCache.GetStringAndRelease(report));
      }

      // AutoFlush pushes the text into the stream without disposing the writer, which leaves the
      // stream open for the caller to read back.
      new StreamWriter(stream, Encoding.UTF8) { AutoFlush = true }.Write(builder.ToString());
    }

    #endregion
  }
}
