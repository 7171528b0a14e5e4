/*
 * Decodes GIF87a or GIF89a data from a stream or file into a GifAnimation whose frames hold
 * LZW-decompressed palette indices. Decode creates fresh animation and pending frame state, then
 * reads the six-byte header, then the logical screen descriptor with its optional global palette,
 * and then loops over blocks until the trailer. Graphic control and comment extensions fill the
 * pending FrameProperties, which the next image descriptor copies onto its frame before saving it
 * as the previous properties and resetting it. Every variable-length payload is read as
 * size-prefixed sub-blocks through DecodePacket, which also reports progress. Progress and block
 * events are raised only when the settings include RaiseEvents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using Cyotek.Collections;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides the ability to decode an animated GIF into a set of frames.
  /// </summary>
  public class GifDecoder
  {
    #region  Constants

    /// <summary>
    /// Key objects for the EventHandlerList; each event stores its delegates under its own key
    /// instance, so the four keys must stay distinct.
    /// </summary>
    private static readonly object _onProgressEvent = new object();

    private static readonly object _onReadBlockEvent = new object();

    private static readonly object _onReadingApplicationExtensionEvent = new object();

    private static readonly object _onReadingBlockEvent = new object();

    /// <summary>
    /// Flags fixed at construction; each decode step tests the RaiseEvents bit before building any
    /// event arguments.
    /// </summary>
    private readonly GifDecoderSettings _settings;

    #endregion

    #region  Fields

    /// <summary>
    /// Replaced at the start of every Decode call; the decode methods fill it in as blocks are
    /// read.
    /// </summary>
    private GifAnimation _animation;

    private EventHandlerList _events;

    /// <summary>
    /// Accumulates values from extensions that precede an image descriptor; DecodeImageBlock
    /// consumes and then resets it, so an extension applies only to the next frame.
    /// </summary>
    private FrameProperties _frameProperties;

    /// <summary>
    /// Snapshot of the pending properties taken right after each frame is built; stays null until
    /// the first frame is decoded.
    /// </summary>
    private FrameProperties _previousFrameProperties;

    public const GifDecoderSettings DefaultSettings = GifDecoderSettings.FullFrames;

    #endregion

    #region  Public Events

    /// <summary>
    /// Raised to indicate the current progress of the decoder.
    /// </summary>
    [Category("Action")]
    public event EventHandler<GifDecoderProgressEventArgs> Progress
    {
      // Adding goes through Events, which creates the handler list on first use.
      add
      {
        this.Events.AddHandler(_onProgressEvent, value);
      }
      remove
      {
        // Removal does not create the list; with no list nothing was ever subscribed, so there is
        // nothing to remove.
        if (_events != null)
        {
          _events.RemoveHandler(_onProgressEvent, value);
        }
      }
    }

    /// <summary>
    /// Raised after the decoder has read a block.
    /// </summary>
    [Category("Action")]
    public event EventHandler<GifDecoderBlockEventArgs> ReadBlock
    {
      add
      {
        this.Events.AddHandler(_onReadBlockEvent, value);
      }
      remove
      {
        if (_events != null)
        {
          _events.RemoveHandler(_onReadBlockEvent, value);
        }
      }
    }

    /// <summary>
    /// Raised when the decoder is reading an application extension.
    /// </summary>
    [Category("Action")]
    public event EventHandler<GifDecoderApplicationExtensionEventArgs> ReadingApplicationExtension
    {
      add
      {
        this.Events.AddHandler(_onReadingApplicationExtensionEvent, value);
      }
      remove
      {
        if (_events != null)
        {
          _events.RemoveHandler(_onReadingApplicationExtensionEvent, value);
        }
      }
    }

    /// <summary>
    /// Raised when the decoder starts reading a block.
    /// </summary>
    [Category("Action")]
    public event EventHandler<GifDecoderBlockEventArgs> ReadingBlock
    {
      add
      {
        this.Events.AddHandler(_onReadingBlockEvent, value);
      }
      remove
      {
        if (_events != null)
        {
          _events.RemoveHandler(_onReadingBlockEvent, value);
        }
      }
    }

    #endregion

    #region  Public Methods

    /// <summary>
    /// Gets a value indicating whether the specified filename is a valid GIF file or not.
    /// </summary>
    /// <param name="fileName">The file to check.</param>
    /// <returns>
    /// <see langword="true"/> if the file is a valid GIF, otherwise <see langword="false"/>.
    /// </returns>
    public static bool IsGifFile(string fileName)
    {
      // Null or empty names throw before the try block, so they are not turned into a false
      // result.
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      bool result;

      // Any failure to open or read the file, such as a missing file or denied access, yields
      // false instead of an exception.
      try
      {
        using (Stream stream = File.OpenRead(fileName))
        {
          result = IsGifFile(stream);
        }
      }
      catch
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Gets a value indicating whether the specified stream is a valid GIF file or not.
    /// </summary>
    /// <param name="stream">The stream to check.</param>
    /// <returns>
    /// <see langword="true"/> if the file is a valid GIF, otherwise <see langword="false"/>.
    /// </returns>
    public static bool IsGifFile(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      bool result;

      try
      {
        byte[] buffer;

        buffer = new byte[6];
        // Reads from the current position and advances the stream by up to six bytes without
        // rewinding; those bytes must be the signature checked by IsValidFile.
        stream.Read(buffer, 0, 6);

        result = IsValidFile(buffer);
      }
      catch
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Decodes a GIF from the specified <see cref="Stream"/>.
    /// </summary>
    /// <param name="stream">The Stream containing the GIF data</param>
    /// <returns>The decoded GIF animation</returns>
    public static GifAnimation LoadGif(Stream stream)
    {
      return LoadGif(stream, GifDecoderSettings.FullFrames);
    }

    /// <summary>
    /// Decodes a GIF from the specified <see cref="Stream"/>.
    /// </summary>
    /// <param name="stream">The Stream containing the GIF data</param>
    /// <param name="settings">The decoder settings to use</param>
    /// <returns>The decoded GIF animation</returns>
    public static GifAnimation LoadGif(Stream stream, GifDecoderSettings settings)
    {
      GifDecoder decoder;

      decoder = new GifDecoder(settings);

      return decoder.Decode(stream);
    }

    /// <summary>
    /// Decodes a GIF from the specified file name.
    /// </summary>
    /// <param name="fileName">The filename of the file to load</param>
    /// <returns>The decoded GIF animation</returns>
    public static GifAnimation LoadGif(string fileName)
    {
      return LoadGif(fileName, GifDecoderSettings.FullFrames);
    }

    /// <summary>
    /// Decodes a GIF from the specified file name.
    /// </summary>
    /// <param name="fileName">The filename of the file to load</param>
    /// <param name="settings">The decoder settings to use</param>
    /// <returns>The decoded GIF animation</returns>
    public static GifAnimation LoadGif(string fileName, GifDecoderSettings settings)
    {
      GifDecoder decoder;

      decoder = new GifDecoder(settings);

      return decoder.Decode(fileName);
    }

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="GifDecoder"/> class.
    /// </summary>
    public GifDecoder()
        : this(GifDecoderSettings.FullFrames)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GifDecoder"/> class, using the specified settings.
    /// </summary>
    /// <param name="settings">The settings.</param>
    public GifDecoder(GifDecoderSettings settings)
    {
      _settings = settings;
    }

    #endregion

    #region  Properties

    /// <summary>
    /// Gets the current animation.
    /// </summary>
    /// <value>The animation.</value>
    public GifAnimation Animation
    {
      get
      {
        return _animation;
      }
    }

    /// <summary>
    /// Gets the properties for the frame currently being decoded.
    /// </summary>
    public FrameProperties PendingFrameProperties
    {
      get
      {
        return _frameProperties;
      }
    }

    /// <summary>
    /// Gets the properties for the last decoded frame.
    /// </summary>
    public FrameProperties PreviousFrameProperties
    {
      get
      {
        return _previousFrameProperties;
      }
    }

    /// <summary>
    /// Gets the decoder settings.
    /// </summary>
    /// <value>The <see cref="GifDecoderSettings" /> controlling how this decoder operates.</value>
    public GifDecoderSettings Settings
    {
      get
      {
        return _settings;
      }
    }

    /// <summary>
    /// Gets the list of event handlers that are attached to this component.
    /// </summary>
    protected EventHandlerList Events
    {
      get
      {
        if (_events == null)
        {
          _events = new EventHandlerList();
        }

        return _events;
      }
    }

    #endregion

    #region  Instance Methods

    /// <summary>
    /// Decodes a GIF from the specified <see cref="Stream"/>.
    /// </summary>
    /// <param name="stream">The <see cref="Stream"/> containing the GIF data.</param>
    /// <returns>The decoded GIF animation</returns>
    public GifAnimation Decode(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      // Fresh state per call lets one decoder instance be reused; the previous animation is
      // dropped from Animation.
      _animation = new GifAnimation();
      _frameProperties = new FrameProperties();

      if ((_settings & GifDecoderSettings.RaiseEvents) != 0)
      {
        // Progress reads stream.Length, which streams that cannot seek do not support, so
        // RaiseEvents needs a seekable stream.
        this.OnProgress(new GifDecoderProgressEventArgs(stream.Length, 0));
      }

      // Order matters: the header and screen descriptor sit at fixed leading positions, and the
      // global palette directly follows the descriptor.
      this.DecodeHeader(stream);
      this.DecodeLogicalScreenDescriptor(stream);
      this.DecodeGraphicsBlocks(stream);

      if ((_settings & GifDecoderSettings.RaiseEvents) != 0)
      {
        this.OnProgress(new GifDecoderProgressEventArgs(stream.Length, stream.Length));
      }

      return _animation;
    }

    /// <summary>
    /// Decodes a GIF from the specified file name.
    /// </summary>
    /// <param name="fileName">The name of the file containing the GIF data</param>
    /// <returns>The decoded GIF animation</returns>
    public GifAnimation Decode(string fileName)
    {
      FileStream stream;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      // Checked up front so a missing file gives a FileNotFoundException naming the path.
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException(string.Format("File not found: {0}", fileName), nameof(fileName));
      }

      stream = File.OpenRead(fileName);

      try
      {
        return this.Decode(stream);
      }
      finally
      {
        // The stream is disposed whether decoding returns or throws.
        if (stream != null)
        {
          stream.Dispose();
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="Progress"/> event.
    /// </summary>
    /// <param name="e">The <see cref="GifDecoderProgressEventArgs"/> instance containing the event data.</param>
    protected virtual void OnProgress(GifDecoderProgressEventArgs e)
    {
      // With no handler list nothing was ever subscribed, so no handler is looked up or invoked.
      if (_events != null)
      {
        EventHandler<GifDecoderProgressEventArgs> handler;

        handler = (EventHandler<GifDecoderProgressEventArgs>)_events[_onProgressEvent];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ReadBlock"/> event.
    /// </summary>
    /// <param name="e">The <see cref="GifDecoderBlockEventArgs"/> instance containing the event data.</param>
    protected virtual void OnReadBlock(GifDecoderBlockEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<GifDecoderBlockEventArgs> handler;

        handler = (EventHandler<GifDecoderBlockEventArgs>)_events[_onReadBlockEvent];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ReadingApplicationExtension"/> event.
    /// </summary>
    /// <param name="e">The <see cref="GifDecoderApplicationExtensionEventArgs"/> instance containing the event data.</param>
    protected virtual void OnReadingApplicationExtension(GifDecoderApplicationExtensionEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<GifDecoderApplicationExtensionEventArgs> handler;

        handler = (EventHandler<GifDecoderApplicationExtensionEventArgs>)_events[_onReadingApplicationExtensionEvent];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ReadingBlock"/> event.
    /// </summary>
    /// <param name="e">The <see cref="GifDecoderBlockEventArgs"/> instance containing the event data.</param>
    protected virtual void OnReadingBlock(GifDecoderBlockEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<GifDecoderBlockEventArgs> handler;

        handler = (EventHandler<GifDecoderBlockEventArgs>)_events[_onReadingBlockEvent];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Reads the LZW code size byte and the image data sub-blocks, and returns one palette index
    /// per pixel, Width times Height bytes. Codes are unpacked least significant bit first; each
    /// code's string is expanded onto a stack in reverse and popped one pixel per loop pass. If the
    /// data ends early, is corrupt or fills the code table, the loop stops and the remaining pixels
    /// keep the value 0. Interlaced frames are reordered into row order afterwards.
    /// </summary>
    private byte[] DecodeData(Stream stream, Rectangle frameDimensions, bool isInterlaced)
    {
      byte initialCodeSize;
      int clearCode;
      int endOfInformationCode;
      int currentSize;
      int currentMask;
      int currentShift;
      int currentPacket;
      short[] prefix;
      byte[] suffix;
      Stack<byte> pixelStack;
      int code;
      int oldCode;
      int available;
      int first;
      int count;
      int blockIndex;
      byte[] block;
      byte[] pixelData;
      int totalPixels;
      int index;

      totalPixels = frameDimensions.Width * frameDimensions.Height;

      // allocate space for the pixel mapping
      pixelData = new byte[totalPixels];
      // Both tables hold 4096 entries, the 12-bit code limit; in the suffix line + binds tighter
      // than <<, so it is also 1 << 12.
      prefix = new short[1 << (8 + 4)];
      suffix = new byte[1 << 8 + 4];
      pixelStack = new Stack<byte>();
      block = Collections.EmptyArray<byte>.Empty;

      initialCodeSize = this.ReadByte(stream);

      // The first code width is the code size plus one and widths grow to at most 12 bits, so
      // sizes above 11 are rejected.
      if (initialCodeSize > 11)
      {
        throw new DecoderException("Invalid LZW code size");
      }

      // create the decompression structures and variables
      clearCode = 1 << initialCodeSize;
      // With code size 2: clear code 4, end code 5, first free table slot 6, starting width 3 bits
      // and mask 7.
      endOfInformationCode = clearCode + 1;
      available = clearCode + 2;
      oldCode = -1;
      currentSize = initialCodeSize + 1;
      currentMask = (1 << currentSize) - 1;
      currentPacket = 0;
      currentShift = 0;
      count = 0;
      first = 0;
      blockIndex = 0;

      // Codes below the clear code are single-pixel roots whose value is the code itself; prefix
      // is never read for them.
      for (code = 0; code < clearCode; code++)
      {
        suffix[code] = (byte)code;
      }

      index = 0;
      // Each pass writes one pixel; a new code is decoded only when the stack of pending pixels is
      // empty.
      while (index < totalPixels)
      {
        if (pixelStack.Count == 0)
        {
          // Bytes are appended above the bits already held until at least one full code is
          // available; the continue re-checks before a code is extracted.
          if (currentShift < currentSize)
          {
            // get a new packet
            if (count == 0)
            {
              block = this.DecodePacket(stream);
              count = block.Length;

              // A zero-length sub-block is the data terminator, so decoding stops and the
              // remaining pixels stay 0.
              if (count <= 0)
              {
                // end of file, break
                break;
              }

              blockIndex = 0;
            }

            // Example: with 3 bits held, the byte 0xAB is shifted left by 3 and added, giving 11
            // valid bits.
            currentPacket += (block[blockIndex] & 0xff) << currentShift;

            currentShift += 8;
            blockIndex++;
            count--;

            continue;
          }

          // get the next code
          code = currentPacket & currentMask;
          // The low bits form the code; shifting drops them so the next code starts at bit 0.
          currentPacket >>= currentSize;
          currentShift -= currentSize;

          // A code beyond the next free slot cannot be defined yet, and the end code finishes the
          // data; either way the remaining pixels stay 0.
          if (code > available || code == endOfInformationCode)
          {
            // if corrupt, break
            break;
          }

          // A clear code restores the starting width and forgets learned entries; oldCode -1 marks
          // that the next code is a root.
          if (code == clearCode)
          {
            // reset everything
            currentSize = initialCodeSize + 1;
            currentMask = (1 << currentSize) - 1;
            available = clearCode + 2;
            oldCode = -1;
            continue;
          }
          else if (oldCode == -1)
          {
            // After a clear, the first code is output as is and becomes the previous code for
            // building the next entry.
            pixelStack.Push(suffix[code]);
            oldCode = code;
            first = code;
            continue;
          }
          else
          {
            int inCode;

            // The code as read is kept, because the special case below replaces code before it is
            // stored as the previous code.
            inCode = code;

            // A code equal to the next free slot refers to the entry being created: its string is
            // the previous string plus that string's first pixel, so that pixel is pushed and
            // expansion continues from the previous code.
            if (code == available)
            {
              pixelStack.Push((byte)first);
              code = oldCode;
            }

            // Walks the chain from the code back to its root, pushing suffixes; the stack reverses
            // them so pixels pop in stream order.
            while (code > clearCode)
            {
              pixelStack.Push(suffix[code]);
              code = prefix[code];
            }

            first = suffix[code] & 0xff;

            // No slot remains past 4096 entries, so decoding of this frame stops here.
            if (available >= 4096)
            {
              break;
            }

            // The root pixel is pushed last so it pops first; the new entry is the previous string
            // extended by this first pixel.
            pixelStack.Push((byte)first);
            prefix[available] = (short)oldCode;
            suffix[available] = (byte)first;

            available++;

            // When the next slot reaches a power of two the code width grows. Example: width 3,
            // mask 7; available becomes 8, 8 & 7 is 0, so width becomes 4 and mask 7 + 8 = 15.
            if ((available & currentMask) == 0 && available < 4096)
            {
              // bump the current bit field
              currentSize++;
              currentMask += available;
            }

            oldCode = inCode;
          }
        }

        // Pixels are written in decoded order; for interlaced frames these rows are still in pass
        // order.
        pixelData[index] = pixelStack.Pop();

        index++;
      }

      if (isInterlaced)
      {
        byte[] bitmap;
        int interlacedPass;

        bitmap = new byte[totalPixels];

        interlacedPass = 0;

        // Interlaced GIF data stores rows 0, 8, 16 and so on, then 4, 12, then 2, 6, 10, then the
        // odd rows. The shared counter carries the source row across passes. Example with height
        // 10: source rows 0-1 go to rows 0 and 8, row 2 to 4, rows 3-4 to 2 and 6, rows 5-9 to 1,
        // 3, 5, 7 and 9.
        ProcessInterlacedPass(pixelData, bitmap, 0, 8, frameDimensions, ref interlacedPass);
        ProcessInterlacedPass(pixelData, bitmap, 4, 8, frameDimensions, ref interlacedPass);
        ProcessInterlacedPass(pixelData, bitmap, 2, 4, frameDimensions, ref interlacedPass);
        ProcessInterlacedPass(pixelData, bitmap, 1, 2, frameDimensions, ref interlacedPass);

        pixelData = bitmap;
      }

      return pixelData;
    }

    /// <summary>
    /// Copies consecutive source rows into every increment-th destination row starting at start,
    /// advancing the shared source row counter once per copied row.
    /// </summary>
    private static void ProcessInterlacedPass(byte[] src, byte[] dest, int start, int increment, Rectangle frameDimensions, ref int sourceRowIndex)
    {
      int y;

      for (y = start; y < frameDimensions.Height; y += increment)
      {
        int sourceOffset;
        int destRowIndex;

        sourceOffset = sourceRowIndex * frameDimensions.Width;
        destRowIndex = y * frameDimensions.Width;

        int x;

        x = 0;
        while (x < frameDimensions.Width)
        {
          dest[destRowIndex + x] = src[sourceOffset + x];
          x++;
        }

        sourceRowIndex++;
      }
    }

    /// <summary>
    /// Reads one sub-block: a length byte of 0 to 255 followed by that many bytes. A length of 0
    /// returns an empty array, which callers treat as the terminator.
    /// </summary>
    private byte[] DecodePacket(Stream stream)
    {
      int blockSize;
      byte[] array;

      blockSize = this.ReadByte(stream);

      array = new byte[blockSize];

      if (stream.Read(array, 0, blockSize) == -1)
      {
        throw new DecoderException("Failed to read a packet");
      }

      if ((_settings & GifDecoderSettings.RaiseEvents) != 0)
      {
        // Progress is reported after every sub-block using the current stream position.
        this.OnProgress(new GifDecoderProgressEventArgs(stream.Length, stream.Position));
      }

      return array;
    }

    private byte ReadByte(Stream stream)
    {
      int value;

      value = stream.ReadByte();

      // Stream.ReadByte returns -1 at end of stream, which becomes a DecoderException rather than
      // a zero byte.
      if (value == -1)
      {
        throw new DecoderException("Failed to read a byte");
      }

      return (byte)value;
    }

    /// <summary>
    /// Reads totalColors red, green, blue triples of three bytes each; 256 colours need 768 bytes,
    /// and a short read throws.
    /// </summary>
    private ArgbColorPalette DecodePalette(Stream stream, int totalColors)
    {
      int byteCount;
      byte[] buffer;
      ArgbColor[] colors;
      int index;
      int colorIndex;

      colors = new ArgbColor[totalColors];
      byteCount = 3 * totalColors;

      buffer = new byte[byteCount];

      if (stream.Read(buffer, 0, buffer.Length) < byteCount)
      {
        throw new DecoderException("Invalid global palette");
      }

      index = 0;
      colorIndex = 0;
      while (colorIndex < totalColors)
      {
        int red;
        int green;
        int blue;

        red = buffer[index++];
        green = buffer[index++];
        blue = buffer[index++];

        colors[colorIndex] = new ArgbColor(red, green, blue);

        colorIndex++;
      }

      return new ArgbColorPalette(colors);
    }

    /// <summary>
    /// Concatenates comment sub-blocks as ASCII until the empty terminator and stores the text on
    /// the pending properties; a later comment before the same image replaces it.
    /// </summary>
    private void DecodeComment(Stream stream)
    {
      StringBuilder builder;
      byte[] value;

      builder = StringBuilderCache.Acquire(16);
      do
      {
        value = this.DecodePacket(stream);

        builder.Append(Encoding.ASCII.GetString(value));
      }
      while (value.Length != 0);

      _frameProperties.Comment = StringBuilderCache.GetStringAndRelease(builder);
    }

    /// <summary>
    /// Reads one introducer byte per pass and dispatches until the trailer. Extensions read a
    /// second label byte; image descriptors build a frame; a zero byte is tolerated and ignored;
    /// any other value throws.
    /// </summary>
    private void DecodeGraphicsBlocks(Stream stream)
    {
      GifControlCode identifier;

      do
      {
        identifier = (GifControlCode)this.ReadByte(stream);

        if ((_settings & GifDecoderSettings.RaiseEvents) != 0)
        {
          this.OnReadingBlock(new GifDecoderBlockEventArgs(identifier));
        }

        if (identifier == GifControlCode.ExtensionIntroducer)
        {
          identifier = (GifControlCode)this.ReadByte(stream);

          if ((_settings & GifDecoderSettings.RaiseEvents) != 0)
          {
            this.OnReadingBlock(new GifDecoderBlockEventArgs(identifier));
          }

          switch (identifier)
          {
            case GifControlCode.GraphicControlExtension:
              this.DecodeGraphicControlExtension(stream);
              break;
            case GifControlCode.ApplicationExtension:
              byte[] data;
              GifDecoderApplicationExtensionEventArgs e;

              // The first sub-block holds the application identifier, compared below as ASCII
              // text; handlers may cancel processing through the event arguments.
              data = this.DecodePacket(stream);
              e = new GifDecoderApplicationExtensionEventArgs(data);

              if ((_settings & GifDecoderSettings.RaiseEvents) != 0)
              {
                this.OnReadingApplicationExtension(e);
              }

              if (!e.Cancel)
              {
                string extensionName;

                extensionName = Encoding.ASCII.GetString(data);

                // Only these two identifiers are read for a loop count; other application data and
                // cancelled extensions are skipped through their terminator.
                if (extensionName == "NETSCAPE2.0" || extensionName == "ANIMEXTS1.0")
                {
                  this.DecodeApplicationExtension(stream);
                }
                else
                {
                  this.SkipPackets(stream);
                }
              }
              else
              {
                this.SkipPackets(stream);
              }

              break;
            case GifControlCode.CommentExtension:
              this.DecodeComment(stream);
              break;
            // Plain text and unrecognised extensions are skipped through their terminator.
            default:
              this.SkipPackets(stream);
              break;
          }

          if ((_settings & GifDecoderSettings.RaiseEvents) != 0)
          {
            this.OnReadBlock(new GifDecoderBlockEventArgs(identifier));
          }
        }
        else if (identifier == GifControlCode.ImageDescriptor)
        {
          this.DecodeImageBlock(stream);
        }
        else if (identifier == GifControlCode.Trailer)
        {
          // DecodeImageBlock resets the pending comment after each frame, so only a comment
          // appearing after the last image reaches the animation.
          _animation.Comment = _frameProperties.Comment;
        }
        else if (identifier != 0)
        {
          // unknown control code
          throw new DecoderException($"Unhandled control code {identifier}");
        }

        if ((_settings & GifDecoderSettings.RaiseEvents) != 0)
        {
          this.OnReadBlock(new GifDecoderBlockEventArgs(identifier));
        }
      }
      while (identifier != GifControlCode.Trailer);
    }

    /// <summary>
    /// Validates the six signature bytes and stores them as the version text, for example GIF89a.
    /// </summary>
    private void DecodeHeader(Stream stream)
    {
      byte[] buffer;

      buffer = new byte[6];

      stream.Read(buffer, 0, 6);

      if (!IsValidFile(buffer))
      {
        throw new DecoderException("The stream does not contain a valid GIF");
      }

      _animation.Version = Encoding.ASCII.GetString(buffer);
    }

    /// <summary>
    /// Reads the fixed-size graphic control extension into the pending properties used by the next
    /// image.
    /// </summary>
    private void DecodeGraphicControlExtension(Stream stream)
    {
      // Block Size - ignored
      this.ReadByte(stream);

      int value;

      // Packed byte: bits 2 to 4 hold the disposal method and bit 0 the transparency flag.
      // Example: 0x09 gives disposal 2 and transparent.
      value = this.ReadByte(stream);

      // The delay is stored in hundredths of a second; multiplying by 10 gives milliseconds, so 5
      // becomes 50.
      _frameProperties.Duration = this.ReadShort(stream) * 10;
      _frameProperties.DisposalMethod = (byte)((value & 0x1c) >> 2);
      _frameProperties.IsTransparent = (value & 1) != 0;
      _frameProperties.TransparentColorIndex = this.ReadByte(stream);

      // 0 block terminator - ignored
      this.SkipPackets(stream);
    }

    /// <summary>
    /// Reads the image descriptor, optional local palette and pixel data, then adds a frame
    /// carrying the pending extension properties.
    /// </summary>
    private void DecodeImageBlock(Stream stream)
    {
      bool useLocalColorTable;
      bool isInterlaced;
      Rectangle frameDimensions;
      short left;
      short top;
      short width;
      short height;
      int value;
      ArgbColorPalette localPalette;
      byte[] indexedPixelData;
      IAnimationFrame frame;

      // Positions and sizes are little-endian 16-bit values; ReadShort returns them signed, so
      // sizes above 32767 come out negative and are rejected below.
      left = this.ReadShort(stream);
      top = this.ReadShort(stream);
      width = this.ReadShort(stream);
      height = this.ReadShort(stream);

      if (width < 0 || height < 0)
      {
        throw new DecoderException("Invalid frame dimensions");
      }

      frameDimensions = new Rectangle(left, top, width, height);

      _frameProperties.Location = frameDimensions.Location;
      _frameProperties.Size = frameDimensions.Size;

      value = this.ReadByte(stream);

      // Bit 7 flags a local colour table and bit 6 interlacing; the low three bits give the table
      // size.
      useLocalColorTable = (value & 0x80) != 0;
      isInterlaced = (value & 0x40) != 0;

      if (useLocalColorTable)
      {
        int totalColors;

        // The count is 2 raised to n + 1: n = 0 gives 2 colours, n = 7 gives 256.
        totalColors = 2 << (value & 7);

        localPalette = this.DecodePalette(stream, totalColors);
      }
      else
      {
        localPalette = null;
      }

      indexedPixelData = this.DecodeData(stream, frameDimensions, isInterlaced);

      // The frame is added to the animation before its properties are set.
      frame = _animation.CreateFrame();

      _animation.Frames.Add(frame);

      // LockUpdates groups the property changes while the frame is filled; if the frame is not
      // observable, the using statement receives null and disposes nothing.
      using (IDeferredObservable deferredObservable = (frame as IObservableObject)?.LockUpdates())
      {
        frame.UseGlobalPalette = !useLocalColorTable;
        frame.DisposalMethod = (GifDisposalMethod)_frameProperties.DisposalMethod;
        frame.Size = frameDimensions.Size;
        frame.Comment = _frameProperties.Comment;
        frame.Location = frameDimensions.Location;
        frame.IndexedPixelData = indexedPixelData;
        frame.IsTransparent = _frameProperties.IsTransparent;
        frame.Duration = _frameProperties.Duration;
        frame.Palette = localPalette;
        // -1 marks a frame without transparency, since 0 is a valid palette index.
        frame.TransparentColorIndex = _frameProperties.IsTransparent ? _frameProperties.TransparentColorIndex : -1;
      }

      // Cloned before the reset so PreviousFrameProperties keeps this frame's values.
      _previousFrameProperties = _frameProperties.Clone();

      _frameProperties.Reset();

      // Consumes any image data sub-blocks left after decoding, up to the terminator, so the next
      // read lands on a control code.
      this.SkipPackets(stream);
    }

    /// <summary>
    /// Reads the canvas size, packed flags, background index and aspect ratio, then the global
    /// palette when flagged; the colour count uses the same 2 &lt;&lt; n formula as local tables.
    /// </summary>
    private void DecodeLogicalScreenDescriptor(Stream stream)
    {
      short width;
      short height;
      bool hasColorTable;
      int value;
      int totalColors;

      width = this.ReadShort(stream);
      height = this.ReadShort(stream);
      value = this.ReadByte(stream);

      hasColorTable = (value & 0x80) != 0;

      totalColors = 2 << (value & 7);

      _animation.BackgroundColorIndex = this.ReadByte(stream);
      _animation.PixelAspectRatio = this.ReadByte(stream);
      _animation.Size = new Size(width, height);

      if (hasColorTable)
      {
        _animation.Palette = this.DecodePalette(stream, totalColors);
      }
    }

    /// <summary>
    /// Reads the data sub-block after the identifier: a first byte of 1 marks a loop count held
    /// little-endian in the next two bytes. Example: 01 03 00 gives 3 loops; 01 00 00, or any other
    /// sub-block, gives infinite repeat.
    /// </summary>
    private void DecodeApplicationExtension(Stream stream)
    {
      byte[] buffer;
      int count;

      buffer = this.DecodePacket(stream);

      if (buffer.Length >= 3 && buffer[0] == 1)
      {
        count = ((buffer[2] & 0xff) << 8) | (buffer[1] & 0xff);
      }
      else
      {
        count = 0;
      }

      if (count == 0)
      {
        _animation.RepeatMode = AnimationRepeatMode.Infinite;
      }
      else
      {
        _animation.RepeatMode = AnimationRepeatMode.Counter;
        _animation.LoopCount = count;
      }

      this.SkipPackets(stream);
    }

    /// <summary>
    /// Little-endian: bytes 0x2C 0x01 give 300.
    /// </summary>
    private short ReadShort(Stream stream)
    {
      byte[] buffer;

      buffer = new byte[2];

      stream.Read(buffer, 0, 2);

      return (short)(buffer[0] | (buffer[1] << 8));
    }

    /// <summary>
    /// Reads and discards sub-blocks until the empty terminator has been consumed.
    /// </summary>
    private void SkipPackets(Stream stream)
    {
      byte[] buffer;

      do
      {
        buffer = this.DecodePacket(stream);
      }
      while (buffer.Length != 0);
    }

    /// <summary>
    /// Accepts only the signatures GIF87a and GIF89a; the array must hold at least six bytes.
    /// </summary>
    private static bool IsValidFile(byte[] input)
    {
      bool result;

      result = false;

      if (input[0] == 'G')
      {
        if (input[1] == 'I')
        {
          if (input[2] == 'F')
          {
            if (input[3] == '8')
            {
              if (input[4] == '7' && input[5] == 'a')
              {
                result = true;
              }
              else if (input[4] == '9' && input[5] == 'a')
              {
                result = true;
              }
            }
          }
        }
      }

      return result;
    }

    #endregion

    #region Nested type: FrameProperties

    /// <summary>
    /// Mutable set of per-frame values gathered from extensions and the image descriptor.
    /// </summary>
    public class FrameProperties
    {
      #region  Instance Methods

      public FrameProperties Clone()
      {
        // Reset and the decode methods assign new values rather than changing shared ones, so this
        // shallow copy keeps the frame's values.
        return (FrameProperties)MemberwiseClone();
      }

      /// <summary>
      /// Restores defaults after each frame so extension values read before one image do not carry
      /// into the next.
      /// </summary>
      internal void Reset()
      {
        this.Location = Point.Empty;

        this.Duration = 0;
        this.Size = Size.Empty;
        this.TransparentColor = ArgbColor.Empty;
        this.IsTransparent = false;
        this.DisposalMethod = 0;
        this.Comment = null;
        this.TransparentColorIndex = 0;
        this.FileName = null;
      }

      #endregion

      #region  Properties

      public string Comment { get; set; }

      public byte DisposalMethod { get; set; }

      public int Duration { get; set; }

      public string FileName { get; set; }

      public bool IsTransparent { get; set; }

      public Point Location { get; set; }

      public Size Size { get; set; }

      public ArgbColor TransparentColor { get; set; }

      public byte TransparentColorIndex { get; set; }

      #endregion
    }

    #endregion
  }
}
