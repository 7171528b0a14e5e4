using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyotek.Drawing.PaletteFormat
{
  /// <summary>
  /// Loads and saves palettes as a big-endian 32-bit colour count followed by RGB entries, each
  /// with an optional ASCII name.
  /// </summary>
  public class AxialisSwatchPaletteSerializer : ColorContainerSerializer
  {
    public AxialisSwatchPaletteSerializer()
    {
      this.Name = "Axialis Color Swatch";
      this.Minimum = 1;
      this.Maximum = int.MaxValue;
      this.FormatSupport = FormatSupport.SwatchNames;
      this.PersistenceOptions = PersistenceOptions.Read; // load only
    }

    public override string[] Extensions => _extensions;

    public override IEnumerable<Type> PrimaryColorTypes => _primaryColorTypes;

    public override bool CanDeserializeFrom(Stream stream)
    {
      bool result;

      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      try
      {
        // Check if file is large enough for the header (4 bytes)
        if (stream.Length >= 4)
        {
          var buffer = new byte[4];
          int bytesRead = stream.Read(buffer, 0, 4);

          // Reset stream position
          stream.Seek(-4, SeekOrigin.Current);

          // Bytes are combined big-endian, so 00 00 01 02 gives 258. A count with the top bit set
          // comes out negative and is rejected by the word > 0 test.
          int word = (buffer[0] << 24) | (buffer[1] << 16) | (buffer[2] << 8) | buffer[3];

          // Simple validation: check if we read 4 bytes and the count seems reasonable (e.g., > 0 and not astronomically large implying garbage)
          result = bytesRead == 4 && word > 0 && stream.Length >= (4L + (word * 12L)); // Check if stream is large enough for header + entries
        }
        else
        {
          result = false;
        }
      }
      catch // Catch potential IOExceptions or issues during stream reading
      {
        // Non-seekable streams throw from Length or Seek and end up here, so they report false
        // instead of failing.
        result = false;
      }


      return result;
    }

    public override ColorContainer Deserialize(Stream stream)
    {
      ColorContainer result;
      int colorCount;
      byte[] buffer;
      ColorCollection colors = new ColorCollection();

      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      buffer = new byte[4];
      if (stream.Read(buffer, 0, 4) != 4)
      {
        throw new InvalidDataException("Failed to read header.");
      }

      // A negative count from a top-bit-set header makes the loop below run zero times, giving an
      // empty palette.
      colorCount = (buffer[0] << 24) | (buffer[1] << 16) | (buffer[2] << 8) | buffer[3]; // Big-endian read

      buffer = new byte[10];
      for (int c = 0; c < colorCount; c++)
      {
        if (stream.Read(buffer, 0, 10) != 10)
        {
          throw new InvalidDataException("Failed to read color entry.");
        }

        // Each entry is 10 bytes, and the channels sit at offsets 2, 4 and 6. The other bytes are
        // ignored on load and written as zero on save.
        int r = buffer[2];
        int g = buffer[4];
        int b = buffer[6];
        // The length byte counts the trailing null terminator. Zero means no name bytes follow.
        int nameLength = stream.ReadByte();
        if (nameLength < 0) // Check for read error (-1 returned by ReadByte on EOF/error)
        {
          throw new InvalidDataException("Failed to read name length.");
        }

        string name;

        if (nameLength > 1) // Name length is prefixed and includes the null terminator
        {
          byte[] nameBuffer = new byte[nameLength];
          if (stream.Read(nameBuffer, 0, nameLength) != nameLength)
          {
            throw new InvalidDataException("Failed to read color name.");
          }

          // Remove null terminator and decode using ASCII
          name = Encoding.ASCII.GetString(nameBuffer, 0, nameLength - 1);
        }
        else
        {
          if (nameLength == 1)
          {
            // A length of 1 is a lone terminator. It must be consumed so the next entry starts on
            // its first byte.
            stream.ReadByte(); // Consume the null terminator if length is 1
          }
          name = null;
        }

        // An empty decoded name yields an unnamed colour, as if no name were present.
        colors.Add(string.IsNullOrEmpty(name) ? new Rgb8Color(r, g, b) : new Rgb8Color(name, r, g, b));
      }

      result = new ColorContainer
      {
        Colors = colors
      };

      return result;
    }

    public override void Serialize(Stream stream, ColorContainer container)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      if (container == null)
      {
        throw new ArgumentNullException(nameof(container));
      }

      Type type = typeof(Rgb8Color);
      ColorCollection colors = container.Colors;
      int colorCount = colors.Count;

      // Write the number of colors (4 bytes, big-endian)
      stream.WriteByte((byte)(colorCount >> 24));
      stream.WriteByte((byte)(colorCount >> 16));
      stream.WriteByte((byte)(colorCount >> 8));
      stream.WriteByte((byte)(colorCount));

      var buffer = new byte[10];
      foreach (ColorEntry color in colors)
      {
        Rgb8Color rgb8Color;

        // Only an exact Rgb8Color is used directly. Any other type, including subclasses, is
        // converted through ToRgb8Color.
        if (color.GetType() == type)
        {
          rgb8Color = (Rgb8Color)color;
        }
        else
        {
          rgb8Color = color.ToRgb8Color();
        }

        buffer[0] = 0;
        buffer[1] = 0;
        buffer[2] = (byte)rgb8Color.R;
        buffer[3] = 0;
        buffer[4] = (byte)rgb8Color.G;
        buffer[5] = 0;
        buffer[6] = (byte)rgb8Color.B;

        buffer[7] = 0;
        buffer[8] = 0;
        buffer[9] = 0;

        stream.Write(buffer, 0, 10);

        // Write name string with length prefix and null terminator
        string name = rgb8Color.Name;
        if (string.IsNullOrEmpty(name))
        {
          // If no name, write a length-prefix of 1 (just null terminator)
          stream.WriteByte(1);
          stream.WriteByte(0); // Null terminator
        }
        else
        {
          // Encode name using ASCII
          byte[] nameBytes = Encoding.ASCII.GetBytes(name);
          // The length byte includes the terminator, matching the +1/-1 handling in Deserialize.
          stream.WriteByte((byte)(nameBytes.Length + 1)); // Length includes null terminator
          stream.Write(nameBytes, 0, nameBytes.Length);
          stream.WriteByte(0); // Null terminator
        }
      }
    }

    // Supported file extensions (lowercase)
    private static readonly string[] _extensions = { "axco" };

    // The primary colour type this serializer outputs/inputs
    private static readonly Type[] _primaryColorTypes = { typeof(Rgb8Color) };
  }
}
