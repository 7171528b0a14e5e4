/*
 * Builds labelled text records that describe a GIF file's structure from a decoder's block events,
 * then renders them through a report writer. The block-starting handler pushes a new record and
 * the content handlers fill in the value of the topmost record, so they depend on those events
 * arriving in that order for each block. Decoder progress is passed on to this object's own
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Cyotek.Collections;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator
{
  public sealed class GifInfoReport
  {
    #region  Fields

    /// <summary>
    /// True once the file-level header records have been pushed, so they are added ahead of the
    /// first block only.
    /// </summary>
    private bool _gifAnimationFrameAdded;

    /// <summary>
    /// Records in push order; the top is the most recent block, whose value the later handlers fill
    /// in through Peek.
    /// </summary>
    private Stack<Pair<string, string>> _records;

    #endregion

    #region  Events

    public event EventHandler<GifDecoderProgressEventArgs> Progress;

    #endregion

    #region  Instance Methods

    /// <summary>
    /// Resets the records and the flag so each call describes only the given file, then subscribes
    /// to a fresh decoder and decodes it.
    /// </summary>
    public void CreateReport(string fileName)
    {
      _gifAnimationFrameAdded = false;
      _records = new Stack<Pair<string, string>>();

      GifDecoder decoder;

      decoder = new GifDecoder(GifDecoderSettings.RaiseEvents | GifDecoderSettings.FullFrames);
      decoder.Progress += this.GifDecoder_Progress;
      decoder.ReadingBlock += this.GifDecoder_ReadingBlock;
      decoder.ReadBlock += this.GifDecoder_ReadBlock;
      decoder.ReadingApplicationExtension += this.GifDecoder_ReadingApplicationExtension;

      decoder.Decode(fileName);
    }

    public override string ToString()
    {
      return this.ToString(new GifInfoTextReportWriter());
    }

    public string ToString(IGifInfoReportWriter reportWriter)
    {
      using (Stream stream = new MemoryStream())
      {
        reportWriter.WriteReport(stream, this.GetRecords());
        // Rewinds so the reader starts at the first byte written; the reader also drops a UTF-8
        // byte order mark it finds there.
        stream.Seek(0, SeekOrigin.Begin);

        using (StreamReader reader = new StreamReader(stream))
        {
          return reader.ReadToEnd();
        }
      }
    }

    private void GifDecoder_Progress(object sender, GifDecoderProgressEventArgs e)
    {
      this.OnProgress(e);
    }

    /// <summary>
    /// Drains the stack, inserting each popped record at the front so the list comes out in push
    /// order; the stack is left empty, so a second call before another CreateReport returns no
    /// records.
    /// </summary>
    private List<Pair<string, string>> GetRecords()
    {
      List<Pair<string, string>> records;

      records = new List<Pair<string, string>>();

      while (_records != null && _records.Count > 0)
      {
        records.Insert(0, _records.Pop());
      }

      return records;
    }

    private void OnProgress(GifDecoderProgressEventArgs e)
    {
      if (this.Progress != null)
      {
        this.Progress(this, e);
      }
    }

    private void GifDecoder_ReadBlock(object sender, GifDecoderBlockEventArgs e)
    {
      switch (e.ControlCode)
      {
        case GifControlCode.ApplicationExtension:
          break;
        case GifControlCode.CommentExtension:
          _records.Peek().Item2 = ((GifDecoder)sender).PendingFrameProperties.Comment;
          break;
        case GifControlCode.GraphicControlExtension:
          GifDecoder decoder = (GifDecoder)sender;
          _records.Peek().Item2 = string.Format("Disposal: {0}, Transparent: {1}, Delay: {2}, ColorIndex: {3}", decoder.PendingFrameProperties.DisposalMethod, TranslationProvider.TranslateYesNo(decoder.PendingFrameProperties.IsTransparent), decoder.PendingFrameProperties.Duration, decoder.PendingFrameProperties.TransparentColorIndex);
          break;
        case GifControlCode.ImageDescriptor:
          StringBuilder text;

          text = new StringBuilder();
          GifAnimation animation = ((GifDecoder)sender).Animation;
          // The frame described is the last one in the animation, so this relies on the decoder
          // having added it before raising the event. For a 10 x 20 frame at 0, 0 using the global
          // palette, the value is just "Frame size: 10 x 20".
          IAnimationFrame frame = animation.Frames[animation.Frames.Count - 1];
          text.AppendFormat("Frame size: {0} x {1}", frame.Size.Width, frame.Size.Height);

          if (!frame.Location.IsEmpty)
          {
            text.AppendFormatWithSeparator(", ", "Frame position: {0}, {1}", frame.Location.X, frame.Location.Y);
          }

          if (!frame.UseGlobalPalette)
          {
            text.AppendFormatWithSeparator(", ", "Color Map: {0} Colors", frame.Palette.Count);
          }

          _records.Peek().Item2 = text.ToString();
          break;
      }
    }

    private void GifDecoder_ReadingApplicationExtension(object sender, GifDecoderApplicationExtensionEventArgs e)
    {
      // The raw extension bytes are kept as ASCII text; any NUL characters in it make the text
      // writer print the value as hex instead.
      _records.Peek().Item2 = Encoding.ASCII.GetString(e.Buffer);
    }

    private void GifDecoder_ReadingBlock(object sender, GifDecoderBlockEventArgs e)
    {
      // Before the first block, record the file-level values: the version, the dimensions, the
      // global colour count if a global palette exists, the background index, and the pixel aspect
      // ratio only when it is non-zero.
      if (!_gifAnimationFrameAdded)
      {
        GifDecoder decoder;
        GifAnimation animation;

        decoder = (GifDecoder)sender;
        animation = decoder.Animation;

        _records.Push(new Pair<string, string>("Header", animation.Version));
        _records.Push(new Pair<string, string>("Dimensions", string.Format("{0} x {1}", animation.Size.Width, animation.Size.Height)));

        if (animation.Palette != null)
        {
          _records.Push(new Pair<string, string>("Color map", string.Format("Global: {0} Colors", animation.Palette.Count)));
        }

        _records.Push(new Pair<string, string>("Background index", animation.BackgroundColorIndex.ToString()));

        if (animation.PixelAspectRatio != 0)
        {
          _records.Push(new Pair<string, string>("Pixel aspect ratio", animation.PixelAspectRatio.ToString()));
        }

        _gifAnimationFrameAdded = true;
      }

      if (e.ControlCode != GifControlCode.ExtensionIntroducer)
      {
        Pair<string, string> record;

        record = new Pair<string, string>();

        switch (e.ControlCode)
        {
          case GifControlCode.ApplicationExtension:
            record.Item1 = "Application extension";
            break;
          case GifControlCode.CommentExtension:
            record.Item1 = "Comment extension";
            break;
          case GifControlCode.GraphicControlExtension:
            record.Item1 = "Graphic control extension";
            break;
          case GifControlCode.ImageDescriptor:
            record.Item1 = "Image descriptor";
            break;
          case GifControlCode.Trailer:
            record.Item1 = "GIF Trailer";
            break;
          default:
            // Unrecognised codes are labelled with their byte in two-digit hex, so a code of 5
            // reads "Unknown extension (0x05)".
            record.Item1 = string.Format("Unknown extension (0x{0:X2})", (byte)e.ControlCode);
            break;
        }

        _records.Push(record);
      }
    }

    #endregion
  }
}
