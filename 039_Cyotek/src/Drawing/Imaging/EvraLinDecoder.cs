/*
 * Reads an animation stored as a JSON dictionary: CanLoad checks a stream's first visible
 * character, and Load builds an Animation from the data. Load walks the top-level keys through
 * IJsonReader.ParseDictionary and matches each key case-insensitively. Each matched value is
 * assigned straight onto the animation, except that "palette" goes to LoadPalette and "frames" to
 * LoadFrames. LoadFrames creates each frame, seeds its size from the animation and hands it to
 * LoadFrame. LoadFrame fills the frame from its own dictionary and uses LoadByteArray,
 * LoadColorArray and LoadPalette for array-valued keys. All helpers share the one reader, so each
 * one consumes only the value belonging to the key it was called for.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Cyotek.Text;

namespace Cyotek.Drawing.Imaging
{
  /// <summary>
  /// Provides decoding support for the Cyotek archive format
  /// </summary>
  public class EvraLinDecoder : AnimationDecoder
  {
    #region Fields

    /// <summary>
    /// Provides a default instance of the <see cref="EvraLinDecoder"/> class.
    /// </summary>
    public static readonly EvraLinDecoder Default = new EvraLinDecoder();

    #endregion

    #region Public Methods

    /// <summary>
    /// When overridden in a derived class, checks that a stream can be handled
    /// </summary>
    /// <param name="stream">The input stream to check.</param>
    /// <returns><c>true</c> if the stream can be decoded, otherwise <c>false</c>.</returns>
    public override bool CanLoad(Stream stream)
    {
      // Starts false, so CanLoad rejects an empty stream, a stream of only whitespace, and a
      // stream whose first visible character is anything but '{'.
      bool result;

      result = false;

      // Disposing this StreamReader at the end of the block also disposes the stream passed in.
      using (TextReader reader = new StreamReader(stream))
      {
        char[] c;
        int read;

        c = new char[256];
        // Only the first 256 characters are inspected, and read can be fewer, including 0 for an
        // empty stream, so the loop is bounded by read rather than by the buffer length. Example:
        // 300 spaces followed by '{' returns false because the brace lies past the buffer.
        read = reader.Read(c, 0, c.Length);

        for (int i = 0; i < read; i++)
        {
          char ch;

          ch = c[i];

          // Leading whitespace is skipped and the first other character decides the result: "\r\n
          // {" returns true, while "[1]" stops at '[' and returns false.
          if (ch == '{')
          {
            result = true;
            break;
          }

          if (!char.IsWhiteSpace(ch))
          {
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// When overridden in a derived class, decodes an animation.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>an instance of <see cref="IAnimation"/>; otherwise <c>null</c>.</returns>
    public override IAnimation Load(Stream stream)
    {
      IAnimation animation;

      // The animation exists before parsing starts, so top-level keys may appear in any order and
      // each one overwrites its own property.
      animation = new Animation();

      using (var reader = new StreamReader(stream))
      {
        IJsonReader jsonReader;

        jsonReader = new JsonReader(reader, JsonOptions.None);

        // The callback runs once per key; each matched branch parses the value itself, and a key
        // that matches no branch is not parsed by this callback.
        jsonReader.ParseDictionary(key =>
        {
                  if (string.Equals(key, "format", StringComparison.OrdinalIgnoreCase))
                  {
                    int version;

                    version = jsonReader.Parse<int>();

                    // Only format 100 is accepted, which is the value EvraLinEncoder writes; any
                    // other number aborts the whole load with InvalidDataException.
                    if (version != 100)
                    {
                      throw new InvalidDataException("Unknown version.");
                    }
                  }
                  else if (string.Equals(key, "width", StringComparison.OrdinalIgnoreCase))
                  {
                    animation.Width = jsonReader.Parse<int>();
                  }
                  else if (string.Equals(key, "height", StringComparison.OrdinalIgnoreCase))
                  {
                    animation.Height = jsonReader.Parse<int>();
                  }
                  else if (string.Equals(key, "comment", StringComparison.OrdinalIgnoreCase))
                  {
                    animation.Comment = jsonReader.Parse<string>();
                  }
                  else if (string.Equals(key, "repeatMode", StringComparison.OrdinalIgnoreCase))
                  {
                    animation.RepeatMode = jsonReader.Parse<AnimationRepeatMode>();
                  }
                  else if (string.Equals(key, "repeatCount", StringComparison.OrdinalIgnoreCase))
                  {
                    // The key is "repeatCount" but it fills LoopCount, which matches the key the
                    // encoder writes from LoopCount.
                    animation.LoopCount = jsonReader.Parse<int>();
                  }
                  else if (string.Equals(key, "palette", StringComparison.OrdinalIgnoreCase))
                  {
                    animation.Palette = this.LoadPalette(jsonReader);
                  }
                  else if (string.Equals(key, "frames", StringComparison.OrdinalIgnoreCase))
                  {
                    // Frames take animation.Size as it stands when this key is reached, so width
                    // or height values assigned after "frames" do not change frames already
                    // created.
                    this.LoadFrames(jsonReader, animation);
                  }
        });
      }

      // No key is required; a document with none of the known keys returns an Animation carrying
      // only what its constructor sets.
      return animation;
    }

    #endregion

    #region  Methods

    private byte[] LoadByteArray(IJsonReader reader)
    {
      System.Collections.Generic.List<byte> data;

      data = new System.Collections.Generic.List<byte>(256);

      // ParseArray invokes the delegate once per element, and each call consumes one element with
      // Parse<byte>. An empty array gives a zero-length result, and the capacity of 256 is only an
      // initial size, not a limit.
      reader.ParseArray(delegate { data.Add(reader.Parse<byte>()); });

      return data.ToArray();
    }

    private ArgbColor[] LoadColorArray(IJsonReader reader)
    {
      System.Collections.Generic.List<ArgbColor> data;

      data = new System.Collections.Generic.List<ArgbColor>(256);

      // Same pattern as LoadByteArray, but each element is parsed as an ArgbColor; it supplies a
      // frame's "data" array.
      reader.ParseArray(delegate { data.Add(reader.Parse<ArgbColor>()); });

      return data.ToArray();
    }

    private void LoadFrame(IJsonReader reader, IAnimationFrame frame)
    {
      // Per-frame keys are matched case-insensitively as in Load. A key absent from the dictionary
      // leaves that frame property as CreateFrame and LoadFrames set it.
      reader.ParseDictionary(delegate(string key)
      {
                               if (string.Equals(key, "colorDepth", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.ColorDepth = reader.Parse<ColorDepth>();
                               }
                               else if (string.Equals(key, "useGlobalPalette", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.UseGlobalPalette = reader.Parse<bool>();
                               }
                               else if (string.Equals(key, "comment", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.Comment = reader.Parse<string>();
                               }
                               else if (string.Equals(key, "duration", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.Duration = reader.Parse<int>();
                               }
                               else if (string.Equals(key, "disposalMethod", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.DisposalMethod = reader.Parse<GifDisposalMethod>();
                               }
                               else if (string.Equals(key, "transparent", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.IsTransparent = reader.Parse<bool>();
                               }
                               else if (string.Equals(key, "transparentColor", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.TransparentColor = reader.Parse<ArgbColor>();
                               }
                               else if (string.Equals(key, "transparentColorIndex", StringComparison.OrdinalIgnoreCase) || string.Equals(key, "transparencyIndex", StringComparison.OrdinalIgnoreCase))
                               {
                                 // Two spellings fill the same property: the encoder writes
                                 // "transparencyIndex", and "transparentColorIndex" is read as
                                 // well.
                                 frame.TransparentColorIndex = reader.Parse<int>();
                               }
                               else if (string.Equals(key, "x", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.Left = reader.Parse<int>();
                               }
                               else if (string.Equals(key, "y", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.Top = reader.Parse<int>();
                               }
                               else if (string.Equals(key, "width", StringComparison.OrdinalIgnoreCase))
                               {
                                 // An explicit width or height replaces the size seeded in
                                 // LoadFrames; the encoder writes these keys only for frames that
                                 // are offset from the origin or sized differently from the
                                 // animation.
                                 frame.Width = reader.Parse<int>();
                               }
                               else if (string.Equals(key, "height", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.Height = reader.Parse<int>();
                               }
                               else if (string.Equals(key, "indexedData", StringComparison.OrdinalIgnoreCase))
                               {
                                 // "indexedData" and "data" are read independently, so a frame may
                                 // end up with either array, both or neither.
                                 frame.IndexedPixelData = this.LoadByteArray(reader);
                               }
                               else if (string.Equals(key, "data", StringComparison.OrdinalIgnoreCase))
                               {
                                 frame.RawPixelData = this.LoadColorArray(reader);
                               }
                               else if (string.Equals(key, "palette", StringComparison.OrdinalIgnoreCase))
                               {
                                 // Read with the same helper as the top-level palette but assigned
                                 // to this frame, independently of the value of useGlobalPalette.
                                 frame.Palette = this.LoadPalette(reader);
                               }
      });
    }

    private void LoadFrames(IJsonReader reader, IAnimation animation)
    {
      Size s;

      // Read once, before any frame is parsed, and given to every frame in the array as its
      // starting size.
      s = animation.Size;

      reader.ParseArray(delegate
                          {
                            IAnimationFrame frame;

                            // CreateFrame only builds the frame; the frame is added to Frames
                            // after LoadFrame fills it, so Frames keeps the order of the JSON
                            // array.
                            frame = animation.CreateFrame();
                            frame.Size = s;

                            this.LoadFrame(reader, frame);

                            animation.Frames.Add(frame);
                          });
    }

    private ArgbColorPalette LoadPalette(IJsonReader reader)
    {
      System.Collections.Generic.List<ArgbColor> colors;

      colors = new System.Collections.Generic.List<ArgbColor>(256);

      reader.ParseArray(delegate
                          {
                            ArgbColor color;

                            color = reader.Parse<ArgbColor>();

                            colors.Add(color);
                          });

      // An empty JSON array yields a palette of zero colours rather than null.
      return new ArgbColorPalette(colors.ToArray());
    }

    #endregion Methods
  }
}
