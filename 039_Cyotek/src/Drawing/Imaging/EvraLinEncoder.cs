/*
 * Writes an animation as a JSON dictionary whose keys match those EvraLinDecoder reads. Save opens
 * the dictionary and emits format, width, height, palette, repeat settings, frames and comment in
 * that fixed order, so width and height come before the frames. Each frame goes through
 * WriteFrame, which hands pixel arrays, palette and transparency to small helpers that all write
 * into the same IJsonWriter. Null or empty pixel arrays, a null palette and a null or empty
 * comment are skipped, so their keys are absent from the output.
 */
using System.Drawing;
using System.IO;
using Cyotek.Text;

namespace Cyotek.Drawing.Imaging
{
  /// <summary>
  /// Provides encoding support for the Cyotek archive format
  /// </summary>
  public class EvraLinEncoder : AnimationEncoder
  {
    #region Public Methods

    /// <summary>
    /// Check if the frame can be stored in Cyotek format format without optimization.
    /// </summary>
    /// <param name="frame">Frame to test.</param>
    /// <returns>
    ///   <c>true</c> if supported; otherwise, <c>false</c>.
    /// </returns>
    public override bool IsOptimized(IAnimationFrame frame)
    {
      // Returns true for every frame without inspecting it.
      return true;
    }

    /// <summary>
    /// Writes the animation to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="animation">The source animation.</param>
    public override void Save(Stream stream, IAnimation animation)
    {
      // Disposing the StreamWriter at the end of the block flushes the text and also disposes the
      // destination stream.
      using (TextWriter writer = new StreamWriter(stream))
      {
        IJsonWriter jsonWriter;

        jsonWriter = new JsonWriter(writer, JsonOptions.WriteWhitespace | JsonOptions.StrictParser);

        jsonWriter.WriteDictionary(delegate
                                     {
                                       // The decoder rejects any format other than 100, so this
                                       // constant and the decoder's check have to change together.
                                       jsonWriter.WriteDefaultProperty("format", 100);
                                       jsonWriter.WriteDefaultProperty("width", animation.Size.Width);
                                       jsonWriter.WriteDefaultProperty("height", animation.Size.Height);
                                       this.WritePalette(jsonWriter, animation.Palette);
                                       this.WriteRepeatMode(jsonWriter, animation);
                                       this.WriteFrames(jsonWriter, animation);
                                       this.WriteComment(jsonWriter, animation.Comment);
                                     });
      }
    }

    #endregion

    #region  Methods

    private void WriteComment(IJsonWriter writer, string comment)
    {
      if (!string.IsNullOrEmpty(comment))
      {
        writer.WriteDefaultProperty("comment", comment);
      }
    }

    private void WriteFrame(IJsonWriter writer, IAnimation animation, IAnimationFrame frame)
    {
      writer.WriteDictionary(delegate
                               {
                                 // Position and size are written only when the frame bounds are
                                 // non-empty and the frame is either away from the origin or sized
                                 // differently from the animation. Example: in a 100x50 animation,
                                 // a frame at (0,0) of 100x50 writes none of the four keys, while
                                 // a frame at (10,5) of 20x20 writes all four. When the keys are
                                 // omitted, the decoder gives the frame the animation's size.
                                 if (!frame.Bounds.IsEmpty)
                                 {
                                   if (!frame.Location.IsEmpty || frame.Size != animation.Size)
                                   {
                                     writer.WriteDefaultProperty("x", frame.Location.X);
                                     writer.WriteDefaultProperty("y", frame.Location.Y);
                                     writer.WriteDefaultProperty("width", frame.Size.Width);
                                     writer.WriteDefaultProperty("height", frame.Size.Height);
                                   }
                                 }

                                 // ColorDepth here and DisposalMethod below are written as byte
                                 // numbers, not as enum names.
                                 writer.WriteDefaultProperty("colorDepth", (byte)frame.ColorDepth);

                                 writer.WriteDefaultProperty("useGlobalPalette", frame.UseGlobalPalette);

                                 this.WriteComment(writer, frame.Comment);

                                 writer.WriteDefaultProperty("duration", frame.Duration);
                                 writer.WriteDefaultProperty("disposalMethod", (byte) frame.DisposalMethod);

                                 this.WriteFrameData(writer, frame);
                                 this.WriteTransparencyData(writer, frame);
                               });
    }

    private void WriteFrameData(IJsonWriter writer, IAnimationFrame frame)
    {
      // Both pixel forms are passed on, and each helper skips its array when it is null or empty,
      // so a frame may produce "data", "indexedData", both or neither.
      this.WritePixelData(writer, frame.RawPixelData);
      this.WriteIndexedData(writer, frame.IndexedPixelData);

      this.WritePalette(writer, frame.Palette);
    }

    private void WriteFrames(IJsonWriter writer, IAnimation animation)
    {
      int length;
      System.Collections.Generic.IList<IAnimationFrame> frames;

      frames = animation.Frames;
      // The count is read once before writing starts, so the loop covers exactly the frames
      // present at this point.
      length = frames.Count;

      // WriteArray takes no key, so the "frames" key is written first.
      writer.WriteKey("frames");
      writer.WriteArray(delegate
                          {
                            for (int i = 0; i < length; i++)
                            {
                              writer.WriteElement();
                              this.WriteFrame(writer, animation, frames[i]);
                            }
                          });
    }

    private void WriteIndexedData(IJsonWriter writer, byte[] data)
    {
      if (data != null && data.Length != 0)
      {
        writer.WriteKey("indexedData");
        writer.WriteArray(delegate
                            {
                              for (int i = 0; i < data.Length; i++)
                              {
                                writer.WriteElement();
                                writer.WriteValue(data[i]);
                              }
                            }, JsonOptions.DontWriteWhitespace);
      }
    }

    private void WritePalette(IJsonWriter writer, ArgbColorPalette palette)
    {
      // Only null is skipped; a palette with zero colours still writes an empty "palette" array.
      if (palette != null)
      {
        writer.WriteKey("palette");
        // DontWriteWhitespace is passed for this and the other colour and index arrays, overriding
        // the WriteWhitespace option that Save sets for the rest of the document.
        writer.WriteArray(delegate
                            {
                              for (int i = 0; i < palette.Count; i++)
                              {
                                writer.WriteElement();
                                writer.WriteValue(palette[i]);
                              }
                            }, JsonOptions.DontWriteWhitespace);
      }
    }

    private void WritePixelData(IJsonWriter writer, ArgbColor[] data)
    {
      if (data != null && data.Length != 0)
      {
        writer.WriteKey("data");
        writer.WriteArray(delegate
                            {
                              for (int i = 0; i < data.Length; i++)
                              {
                                writer.WriteElement();
                                writer.WriteValue(data[i]);
                              }
                            }, JsonOptions.DontWriteWhitespace);
      }
    }

    private void WriteRepeatMode(IJsonWriter writer, IAnimation animation)
    {
      // RepeatMode is written as a byte, and LoopCount is written under "repeatCount", which the
      // decoder maps back to LoopCount.
      writer.WriteDefaultProperty<byte>("repeatMode", (byte)animation.RepeatMode);
      writer.WriteDefaultProperty("repeatCount", animation.LoopCount);
    }

    private void WriteTransparencyData(IJsonWriter writer, IAnimationFrame frame)
    {
      writer.WriteDefaultProperty("transparent", frame.IsTransparent);
      // Written under "transparencyIndex", one of the two keys the decoder accepts for
      // TransparentColorIndex.
      writer.WriteDefaultProperty("transparencyIndex", frame.TransparentColorIndex, -1);
      writer.WriteDefaultProperty("transparentColor", frame.TransparentColor);
    }

    #endregion Methods
  }
}
