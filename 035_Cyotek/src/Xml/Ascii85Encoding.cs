/*
 * Converts between bytes and Ascii85 text. Each group of four bytes is read as a big-endian 32-bit
 * number and written as five base-85 digits from '!' to 'u'. Both directions work one group at a
 * time; a shorter final group is padded, and only the digits or bytes that the real data needs are
 * kept.
 */
using System;
using System.IO;
using System.Text;

namespace Cyotek.Xml
{
  /// <summary>
  /// Ascii85 text form of binary data: GetString turns bytes into text, GetBytes turns the text
  /// back into bytes. Four zero bytes are written as 'z'; no &lt;~ ~&gt; delimiters are used.
  /// </summary>
  internal sealed class Ascii85Encoding
  {
    #region Static Fields

    public static readonly Ascii85Encoding Encoding = new Ascii85Encoding();

    #endregion

    #region Methods

    public byte[] GetBytes(string text)
    {
      MemoryStream output;
      uint value;
      int count;

      output = new MemoryStream();
      value = 0;
      count = 0;

      foreach (char c in text)
      {
        if (c == 'z' && count == 0)
        {
          output.Write(new byte[4], 0, 4);
        }
        else if (c >= '!' && c <= 'u')
        {
          // Each digit adds one base-85 place, and five digits rebuild one 32-bit group;
          // whitespace between digits is skipped.
          value = value * 85 + (uint)(c - '!');
          count++;

          if (count == 5)
          {
            WriteValue(output, value, 4);
            value = 0;
            count = 0;
          }
        }
        else if (!char.IsWhiteSpace(c))
        {
          throw new FormatException("Invalid Ascii85 character '" + c + "'.");
        }
      }

      if (count == 1)
      {
        throw new FormatException("Ascii85 data ends with a single character.");
      }

      if (count > 1)
      {
        // pad with the highest digit, then keep only the bytes the partial group stands for
        for (int i = count; i < 5; i++)
        {
          // For "!!", padding gives "!!uuu", whose value is 614124; its first byte, 0, is kept.
          value = value * 85 + 84;
        }

        WriteValue(output, value, count - 1);
      }

      return output.ToArray();
    }

    public string GetString(byte[] data)
    {
      StringBuilder result;
      char[] group;

      result = new StringBuilder(data.Length * 5 / 4 + 5);
      group = new char[5];

      for (int i = 0; i < data.Length; i += 4)
      {
        int length;
        uint value;

        length = Math.Min(4, data.Length - i);
        value = 0;

        for (int j = 0; j < 4; j++)
        {
          // Missing bytes in the last group count as zero, so a one-byte group gives two digits.
          value = (value << 8) | (j < length ? data[i + j] : (byte)0);
        }

        // 'z' is used only for a full group, so a short trailing group of zeros is written as
        // digits.
        if (value == 0 && length == 4)
        {
          result.Append('z');
        }
        else
        {
          for (int j = 4; j >= 0; j--)
          {
            group[j] = (char)('!' + value % 85);
            value /= 85;
          }

          result.Append(group, 0, length + 1);
        }
      }

      return result.ToString();
    }

    private static void WriteValue(Stream output, uint value, int count)
    {
      for (int i = 0; i < count; i++)
      {
        // Writes the highest byte first, matching the big-endian grouping.
        output.WriteByte((byte)(value >> (24 - i * 8)));
      }
    }

    #endregion
  }
}
