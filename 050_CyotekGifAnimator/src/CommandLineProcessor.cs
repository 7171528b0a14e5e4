/*
 * Turns tokenized command-line switches into settings and then runs one GIF job. The job loads or
 * creates an animation, applies loop and comment options, appends frames built from image files,
 * optionally rebuilds a shared palette, encodes the result and writes out individual frames.
 * LoadArguments must run before Process, because it fills the fields and the frame list that
 * Process reads. Errors are collected as messages while ExitCode keeps the code of the latest one,
 * and Process sets Success when it reaches its end without throwing. Progress and export steps are
 * raised as events held in a lazily created EventHandlerList, and the two Exporting events let a
 * handler cancel a write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging;

namespace Cyotek.GifAnimator
{
  public class CommandLineProcessor
  {
    #region Private Member Declarations

    /// <summary>
    /// Each of these objects is only a lookup key into the EventHandlerList, one per event; what
    /// identifies an event is the object itself, not any value it holds.
    /// </summary>
    private static readonly object _exportedAnimationEvent = new object();

    private static readonly object _exportedFrameEvent = new object();

    private static readonly object _exportingAnimationEvent = new object();

    private static readonly object _exportingFrameEvent = new object();

    private static readonly object _statusUpdatedEvent = new object();

    /// <summary>
    /// Process sets this to the loaded or newly created animation before changing it, so a caller
    /// can inspect the result afterwards.
    /// </summary>
    private IAnimation _animation;

    private string _comment;

    /// <summary>
    /// True unless the "if" flag was given.
    /// </summary>
    private bool _confirmOverwrite;

    private bool _createGlobalPalette;

    private EventHandlerList _events;

    private CommandLineProcessorExitCode _exitCode;

    private string _extractFileName;

    private bool _extractFrames;

    private GifDisposalMethod _frameDisposalMethod;

    private int _frameDuration;

    private Point _frameLocation;

    /// <summary>
    /// Filled by LoadArguments in frame-index order. Process loads one image per entry and appends
    /// the frames in this order.
    /// </summary>
    private readonly List<GifDecoder.FrameProperties> _frames;

    private string _imageFileName;

    private DefaultImageFormat _imageFormat;

    private bool _loopAnimation;

    private string _outputFileName;

    /// <summary>
    /// Receives every message passed to AddError, from both argument loading and processing.
    /// </summary>
    private readonly List<string> _parameterErrors;

    private ReductionMethod _reductionMethod;

    /// <summary>
    /// Read only when looping is on: zero means repeat forever, and any other value becomes the
    /// loop count.
    /// </summary>
    private int _repeatCount;

    private bool _showGifInfo;

    private bool _stripComments;

    /// <summary>
    /// Default transparent colour for frames that have no fc&lt;n&gt; switch of their own.
    /// </summary>
    private ArgbColor _transparentColor;

    private bool _transparentFrames;

    #endregion

    #region Events

    public event EventHandler<ExportAnimationEventArgs> ExportedAnimation
    {
      add { this.Events.AddHandler(_exportedAnimationEvent, value); }
      remove { this.Events.RemoveHandler(_exportedAnimationEvent, value); }
    }

    public event EventHandler<ExportFrameEventArgs> ExportedFrame
    {
      add { this.Events.AddHandler(_exportedFrameEvent, value); }
      remove { this.Events.RemoveHandler(_exportedFrameEvent, value); }
    }

    /// <summary>
    /// A handler can set Cancel on the arguments to skip encoding the animation; ExportedAnimation
    /// is then not raised.
    /// </summary>
    public event EventHandler<ExportAnimationCancelEventArgs> ExportingAnimation
    {
      add { this.Events.AddHandler(_exportingAnimationEvent, value); }
      remove { this.Events.RemoveHandler(_exportingAnimationEvent, value); }
    }

    /// <summary>
    /// A handler can set Cancel to skip saving one frame image; ExportedFrame is then not raised
    /// for that frame.
    /// </summary>
    public event EventHandler<ExportFrameCancelEventArgs> ExportingFrame
    {
      add { this.Events.AddHandler(_exportingFrameEvent, value); }
      remove { this.Events.RemoveHandler(_exportingFrameEvent, value); }
    }

    public event EventHandler<StatusEventArgs> StatusUpdated
    {
      add { this.Events.AddHandler(_statusUpdatedEvent, value); }
      remove { this.Events.RemoveHandler(_statusUpdatedEvent, value); }
    }

    #endregion

    #region Public Properties

    public IAnimation Animation
    {
      get { return _animation; }
      set { _animation = value; }
    }

    public string Comment
    {
      get { return _comment; }
      set { _comment = value; }
    }

    public bool ConfirmOverwrite
    {
      get { return _confirmOverwrite; }
      set { _confirmOverwrite = value; }
    }

    public bool CreateGlobalPalette
    {
      get { return _createGlobalPalette; }
      set { _createGlobalPalette = value; }
    }

    public CommandLineProcessorExitCode ExitCode
    {
      get { return _exitCode; }
      set { _exitCode = value; }
    }

    public string ExtractFileName
    {
      get { return _extractFileName; }
      set { _extractFileName = value; }
    }

    public bool ExtractFrames
    {
      get { return _extractFrames; }
      set { _extractFrames = value; }
    }

    public GifDisposalMethod FrameDisposalMethod
    {
      get { return _frameDisposalMethod; }
      set { _frameDisposalMethod = value; }
    }

    public int FrameDuration
    {
      get { return _frameDuration; }
      set { _frameDuration = value; }
    }

    public Point FrameLocation
    {
      get { return _frameLocation; }
      set { _frameLocation = value; }
    }

    /// <summary>
    /// Exposes the live list rather than a copy, so callers can add or remove frame entries between
    /// LoadArguments and Process.
    /// </summary>
    public List<GifDecoder.FrameProperties> Frames
    {
      get { return _frames; }
    }

    public string ImageFileName
    {
      get { return _imageFileName; }
      set { _imageFileName = value; }
    }

    public DefaultImageFormat ImageFormat
    {
      get { return _imageFormat; }
      set { _imageFormat = value; }
    }

    public bool LoopAnimation
    {
      get { return _loopAnimation; }
      set { _loopAnimation = value; }
    }

    public string OutputFileName
    {
      get { return _outputFileName; }
      set { _outputFileName = value; }
    }

    public List<string> ParameterErrors
    {
      get { return _parameterErrors; }
    }

    public ReductionMethod ReductionMethod
    {
      get { return _reductionMethod; }
      set { _reductionMethod = value; }
    }

    public int RepeatCount
    {
      get { return _repeatCount; }
      set { _repeatCount = value; }
    }

    public bool ShowGifInfo
    {
      get { return _showGifInfo; }
      set { _showGifInfo = value; }
    }

    public bool StripComments
    {
      get { return _stripComments; }
      set { _stripComments = value; }
    }

    public ArgbColor TransparentColor
    {
      get { return _transparentColor; }
      set { _transparentColor = value; }
    }

    public bool TransparentFrames
    {
      get { return _transparentFrames; }
      set { _transparentFrames = value; }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Created on first access, which only happens when a handler is added; the On... methods read
    /// the field directly so that raising an event never creates the list.
    /// </summary>
    protected EventHandlerList Events
    {
      get { return _events ?? (_events = new EventHandlerList()); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// ExitCode starts as InvalidParameter and only becomes Success at the end of Process. PNG is
    /// the default format for extracted frames.
    /// </summary>
    public CommandLineProcessor()
    {
      _exitCode = CommandLineProcessorExitCode.InvalidParameter;
      _frames = new List<GifDecoder.FrameProperties>();
      _imageFormat = DefaultImageFormat.Png;
      _parameterErrors = new List<string>();
    }

    /// <summary>
    /// The order here matters, because loose file names are consumed positionally. An input GIF may
    /// take the first one and the output the last, and whatever remains becomes frames. For
    /// example, "a.png b.png out.gif" gives frames a.png and b.png and output out.gif.
    /// </summary>
    public virtual void LoadArguments(CommandLineTokenizer commandLine)
    {
      try
      {
        bool isCommandFile;

        // A command file is recognised only when there are no switches and exactly one loose file
        // whose extension is ".cmd", compared case-insensitively.
        isCommandFile = commandLine.Count == 0 && commandLine.Files.Count == 1 && Path.GetExtension(commandLine.Files[0].ToLowerInvariant()) == ".cmd";

        if (commandLine.HasValue(LookupKeys.LoadParameters) || isCommandFile)
        {
          string fileName;

          // Relative names are resolved against the current directory; a rooted name passes
          // through Path.Combine unchanged.
          fileName = Path.Combine(Environment.CurrentDirectory, commandLine.HasValue(LookupKeys.LoadParameters) ? commandLine.GetString(LookupKeys.LoadParameters) : commandLine.Files[0]);

          if (isCommandFile)
          {
            // Clearing the loose files stops the .cmd name itself from later being taken as the
            // output file or a frame.
            commandLine.Files.Clear();
          }

          // The switches in the file are read into the same tokenizer, so everything below sees
          // them as if they had been typed.
          commandLine.LoadArguments(File.ReadAllText(fileName));
        }

        _confirmOverwrite = !commandLine.IsFlagSet(LookupKeys.IfConfirmOverwrite);

        _extractFrames = commandLine.IsFlagSet(LookupKeys.ExtractFrames);
        _extractFileName = commandLine.GetString(LookupKeys.ExtractFile);
        if (commandLine.HasValue(LookupKeys.ExtractFile))
        {
          // The format for extracted frames comes from the extension of the ef file name. An
          // unknown extension gives Default, which is recorded as an error while parsing carries
          // on.
          _imageFormat = FileFormat.GetFormatFromFileName<DefaultImageFormat>(commandLine.GetString(LookupKeys.ExtractFile), DefaultImageFormat.Default);
          if (_imageFormat == DefaultImageFormat.Default)
          {
            this.AddError("Invalid image format specified.", CommandLineProcessorExitCode.InvalidParameter);
          }
        }

        // ContainsKey is true for the switch even without a value, while HasValue requires one.
        if (commandLine.ContainsKey(LookupKeys.Animation))
        {
          _imageFileName = commandLine.GetString(LookupKeys.Animation);
        }
        else
        {
          // Without an explicit input switch, the first loose file is only taken as the input GIF
          // when frames are being extracted or the GIF is reported on; otherwise every loose file
          // except the last is a frame.
          if (_extractFrames || commandLine.IsFlagSet(LookupKeys.ShowGifInfo))
          {
            if (commandLine.Files.Count > 0)
            {
              _imageFileName = commandLine.Files[0];
              commandLine.Files.RemoveAt(0);
            }
          }
        }

        // The output is chosen in this order: "-o" with a value; a bare "-o" together with a
        // valued "-i", which writes back over the input file; otherwise the last loose file. A
        // bare "-o" without "-i" leaves no output.
        if (commandLine.ContainsKey(LookupKeys.OutputFileName))
        {
          if (commandLine.HasValue(LookupKeys.OutputFileName))
          {
            _outputFileName = commandLine.GetString(LookupKeys.OutputFileName);
          }
          else
          {
            if (commandLine.HasValue(LookupKeys.Animation))
            {
              _outputFileName = _imageFileName;
            }
          }
        }
        else
        {
          if (commandLine.Files.Count > 0)
          {
            _outputFileName = commandLine.Files[commandLine.Files.Count - 1];
            commandLine.Files.RemoveAt(commandLine.Files.Count - 1);
          }
        }

        _createGlobalPalette = commandLine.IsFlagSet(LookupKeys.CreatePalette);
        if (commandLine.HasValue(LookupKeys.SetComment))
        {
          _comment = commandLine.GetString(LookupKeys.SetComment);
        }

        _showGifInfo = commandLine.IsFlagSet(LookupKeys.ShowGifInfo);
        _stripComments = commandLine.IsFlagSet(LookupKeys.StripComments);

        _reductionMethod = commandLine.GetEnum(LookupKeys.ReductionMethod, ReductionMethod.NearestColor);
        _frameDisposalMethod = commandLine.GetEnum(LookupKeys.DisposalMethod, GifDisposalMethod.Undefined);
        // The "lx" and "ly" switches give the default frame position used by AddFrame when a frame
        // has no x<n> or y<n>.
        _frameLocation = new Point(commandLine.GetInteger("lx"), commandLine.GetInteger("ly"));
        _frameDuration = commandLine.GetInteger(LookupKeys.Duration);
        _transparentFrames = commandLine.GetBoolean(LookupKeys.SetFrameTransparency);
        if (commandLine.HasValue(LookupKeys.FrameTransparencyColor))
        {
          _transparentColor = new ArgbColor(ColorHelpers.FromString(commandLine.GetString(LookupKeys.FrameTransparencyColor)));
        }

        _loopAnimation = commandLine.IsFlagSet(LookupKeys.LoopAnimation);
        _repeatCount = commandLine.GetInteger(LookupKeys.LoopCount);

        int index;
        string frameFileName;

        index = 0;

        // Explicit frames are read as f1, f2, f3 and so on, and the loop stops at the first
        // missing number. Given f1 and f3 but no f2, only f1 is added.
        do
        {
          index++;
          frameFileName = commandLine.GetString(string.Format("f{0}", index));
          if (!string.IsNullOrEmpty(frameFileName))
          {
            this.AddFrame(commandLine, index, frameFileName);
          }
        } while (!string.IsNullOrEmpty(frameFileName));

        // Loose files are numbered after the explicit frames so their per-frame switches line up.
        // With f1 and f2 present, the first loose file is frame 3 and reads d3, x3 and similar
        // switches.
        index = _frames.Count;

        foreach (string s in commandLine.Files)
        {
          index++;

          // A name containing a directory separator is used as a literal path. Any other name is
          // treated as a search pattern in the current directory.
          if (s.ContainsAny(Cyotek.IO.Path.DirectorySeparators))
          {
            this.AddFrame(commandLine, index, s);
          }
          else
          {
            List<string> files;

            // The search only covers the current directory, not subdirectories, so a pattern such
            // as "*.png" matches files there alone.
            files = new List<string>(Directory.GetFiles(Environment.CurrentDirectory, s));
            if (files.Count == 0)
            {
              // An unmatched name is recorded as FileNotFound, but the remaining names are still
              // processed.
              this.AddError(string.Format("File '{0}' could not be found.", s), CommandLineProcessorExitCode.FileNotFound);
            }

            // A logical (natural) sort keeps numbered files in numeric order, so frame2 comes
            // before frame10.
            files.Sort(StringLogicalComparer.Default);

            // Each matching file becomes its own frame, numbered consecutively from the index of
            // the pattern.
            foreach (string file in files)
            {
              this.AddFrame(commandLine, index, file);
              index++;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception stops argument loading; its full text is kept as an error with the
        // Exception exit code.
        this.AddError(ex.ToString(), CommandLineProcessorExitCode.Exception);
      }
    }

    public virtual void Process()
    {
      if (!string.IsNullOrEmpty(_imageFileName))
      {
        // The input is resolved against the current directory, and the checks below return early
        // so nothing else runs on a missing or non-GIF input.
        _imageFileName = Path.Combine(Environment.CurrentDirectory, _imageFileName);
        if (!File.Exists(_imageFileName))
        {
          this.AddError("Input file could not be found.", CommandLineProcessorExitCode.FileNotFound);

          return;
        }

        if (!string.IsNullOrEmpty(_imageFileName) && !GifDecoder.IsGifFile(_imageFileName))
        {
          this.AddError("Input file is not a valid gif image.", CommandLineProcessorExitCode.InvalidImage);

          return;
        }
      }

      // At least one of input or output is required, because without either there is nothing to
      // load or write.
      if (string.IsNullOrEmpty(_imageFileName) && string.IsNullOrEmpty(_outputFileName))
      {
        this.AddError("No valid output or input file defined. At least one valid operation must be performed.", CommandLineProcessorExitCode.NothingToProcess);

        return;
      }

      try
      {
        IAnimation animation;

        // With no input, a new empty animation is built so that frames from files can still be
        // encoded into a new GIF.
        if (!string.IsNullOrEmpty(_imageFileName))
        {
          this.OnWriteStatus("Loading gif: {0}", Path.GetFileName(_imageFileName));
          animation = GifDecoder.LoadGif(_imageFileName, GifDecoder.DefaultSettings);
        }
        else
        {
          animation = new GifAnimation();
        }

        _animation = animation;

        // Without the loop flag, the repeat mode is left as loaded or as the new animation's
        // default. With it, a repeat count of 0 gives Infinite, and for example 3 gives Counter
        // with LoopCount 3.
        if (_loopAnimation)
        {
          if (_repeatCount == 0)
          {
            animation.RepeatMode = AnimationRepeatMode.Infinite;
          }
          else
          {
            animation.RepeatMode = AnimationRepeatMode.Counter;
            animation.LoopCount = _repeatCount;
          }
        }

        // The new comment is applied before stripping. So if both "-y" and "-sc" are given, the
        // animation ends up with no comment.
        if (_comment != null)
        {
          animation.Comment = _comment;
        }

        // Stripping only touches frames already in the animation, which are those loaded from the
        // input; frames appended below get their comments from their own c<n> switches.
        if (_stripComments)
        {
          animation.Comment = null;
          foreach (IAnimationFrame frame in animation.Frames)
          {
            frame.Comment = null;
          }
        }

        // The report reads the input file from disk, so it describes the GIF as loaded, not the
        // changes made above.
        if (_showGifInfo)
        {
          GifInfoReport report;

          this.OnWriteStatus("Displaying information for gif: {0}", Path.GetFileName(_imageFileName));

          report = new GifInfoReport();
          report.CreateReport(_imageFileName);

          this.OnWriteStatus(report.ToString());
        }

        foreach (GifDecoder.FrameProperties frameProperties in _frames)
        {
          IAnimationFrame frame;

          this.OnWriteStatus("Frame: {0}", Path.GetFileName(frameProperties.FileName));

          // The loaded image is disposed as soon as the frame has been created from it.
          using (Image image = ImageFile.Load(Path.Combine(Environment.CurrentDirectory, frameProperties.FileName)))
          {
            frame = animation.CreateFrame(image);
          }

          frame.Comment = frameProperties.Comment;

          frame.Duration = frameProperties.Duration;

          // Disposal methods are kept as bytes in FrameProperties and cast back to the enum here.
          frame.DisposalMethod = (GifDisposalMethod)frameProperties.DisposalMethod;
          frame.IsTransparent = frameProperties.IsTransparent;
          frame.TransparentColor = frameProperties.TransparentColor;
          frame.Location = frameProperties.Location;

          // Frames deeper than 8 bits are reduced one at a time only when no global palette is
          // wanted; otherwise the shared palette built below is applied instead.
          if (frame.ColorDepth > ColorDepth.Depth8Bit && !_createGlobalPalette)
          {
            this.OnWriteStatus("Reducing color depth using {0}", _reductionMethod.GetEnumDescription());
            frame.Reduce(_reductionMethod);
          }

          animation.Frames.Add(frame);
        }

        // The palette is built from every frame in the animation, both loaded and appended, and
        // then applied to all of them.
        if (_createGlobalPalette)
        {
          this.OnWriteStatus("Recreating animation palette");
          animation.ApplyPalette(animation.CreatePalette());
        }

        // An animation with no frames is not encoded and records NothingToProcess; frame
        // extraction below still runs.
        if (!string.IsNullOrEmpty(_outputFileName))
        {
          if (animation.Frames.Count > 0)
          {
            _outputFileName = Path.Combine(Environment.CurrentDirectory, _outputFileName);

            var e = new ExportAnimationCancelEventArgs(animation, _outputFileName);

            this.OnExportingAnimation(e);

            if (!e.Cancel)
            {
              GifEncoder encoder;

              encoder = new GifEncoder();
              encoder.Encode(_outputFileName, animation);

              this.OnExportedAnimation(new ExportAnimationEventArgs(animation, _outputFileName));
            }
          }
          else
          {
            this.AddError("No valid output or input file defined. At least one valid operation must be performed.", CommandLineProcessorExitCode.NothingToProcess);
          }
        }

        if (_extractFrames)
        {
          string extractFileName;

          // Without an ef name, frames are written next to the input GIF as "<input
          // name>_frame_<placeholder>.<format extension>".
          if (string.IsNullOrEmpty(_extractFileName))
          {
            _extractFileName = Path.Combine(Path.GetDirectoryName(_imageFileName), Path.GetFileNameWithoutExtension(_imageFileName) + "_frame_" + PathExtensions.FileNamePlaceholder + "." + FileFormat.GetExtension(_imageFormat));
          }

          foreach (IAnimationFrame animationFrame in animation.Frames)
          {
            ExportFrameCancelEventArgs e;

            // The placeholder becomes the 1-based frame number, padded by Pad according to the
            // total frame count. Relative names are resolved against the current directory.
            extractFileName = Path.Combine(Environment.CurrentDirectory, _extractFileName).Replace(PathExtensions.FileNamePlaceholder, (animationFrame.Index + 1).Pad(animation.Frames.Count));

            e = new ExportFrameCancelEventArgs(animationFrame, extractFileName);
            this.OnExportingFrame(e);

            if (!e.Cancel)
            {
              using (Image bitmap = animationFrame.GetImage())
              {
                bitmap.SaveAs(extractFileName, _imageFormat);
              }

              this.OnExportedFrame(new ExportFrameEventArgs(animationFrame, extractFileName));
            }
          }
        }

        // Reached only when nothing above threw; this replaces any exit code recorded earlier.
        _exitCode = CommandLineProcessorExitCode.Success;
      }
      catch (Exception ex)
      {
        this.AddError(ex.ToString(), CommandLineProcessorExitCode.Exception);
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Errors accumulate in order, and each call replaces the exit code, so the last error decides
    /// ExitCode.
    /// </summary>
    protected void AddError(string error, CommandLineProcessorExitCode exitCode)
    {
      _parameterErrors.Add(error);
      _exitCode = exitCode;
    }

    /// <summary>
    /// Each raise method does nothing when no handler has been added for its key, so it is safe to
    /// call without subscribers.
    /// </summary>
    protected virtual void OnExportedAnimation(ExportAnimationEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<ExportAnimationEventArgs> handler;

        handler = (EventHandler<ExportAnimationEventArgs>)_events[_exportedAnimationEvent];
        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    protected virtual void OnExportedFrame(ExportFrameEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<ExportFrameEventArgs> handler;

        handler = (EventHandler<ExportFrameEventArgs>)_events[_exportedFrameEvent];
        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    protected virtual void OnExportingAnimation(ExportAnimationCancelEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<ExportAnimationCancelEventArgs> handler;

        handler = (EventHandler<ExportAnimationCancelEventArgs>)_events[_exportingAnimationEvent];
        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    protected virtual void OnExportingFrame(ExportFrameCancelEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<ExportFrameCancelEventArgs> handler;

        handler = (EventHandler<ExportFrameCancelEventArgs>)_events[_exportingFrameEvent];
        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    protected virtual void OnStatusUpdated(StatusEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<StatusEventArgs> handler;

        handler = (EventHandler<StatusEventArgs>)_events[_statusUpdatedEvent];
        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Per-frame switches carry the frame number as a suffix: c, d, dm, t, x, y and fc. Any missing
    /// one falls back to the matching global default. For example, with "-fd 100" and "-d3 50",
    /// frame 3 gets 50 and the other frames get 100.
    /// </summary>
    private void AddFrame(CommandLineTokenizer commandLine, int index, string filePath)
    {
      ArgbColor transparentColor;

      // A colour given as fc<n> is used for this frame alone; otherwise the global frame
      // transparency colour applies.
      transparentColor = commandLine.HasValue("fc" + index)
        ? new ArgbColor(ColorHelpers.FromString(commandLine.GetString(string.Format("fc{0}", index))))
        : _transparentColor;

      _frames.Add(new GifDecoder.FrameProperties
        {
          FileName = filePath,
          Comment = commandLine.GetString("c" + index),
          Duration = commandLine.GetInteger("d" + index, _frameDuration),
          DisposalMethod = (byte)commandLine.GetEnum("dm" + index, _frameDisposalMethod),
          IsTransparent = commandLine.GetBoolean("t" + index, _transparentFrames),
          TransparentColor = transparentColor,
          Location = new Point(commandLine.GetInteger("x" + index, _frameLocation.X), commandLine.GetInteger("y" + index, _frameLocation.Y))
        });
    }

    /// <summary>
    /// Status text is built with string.Format, so the arguments fill numbered placeholders in the
    /// status string.
    /// </summary>
    private void OnWriteStatus(string status, params object[] args)
    {
      this.OnStatusUpdated(new StatusEventArgs(string.Format(status, args)));
    }

    #endregion

    #region Nestes

    /// <summary>
    /// Names of the switches this class reads. The per-frame keys, and "lx" and "ly", are written
    /// inline where they are used.
    /// </summary>
    private static class LookupKeys
    {
      #region Public Constants
      public const string SetComment = "y";
      public const string AnimationComment = "ac";
      public const string CreatePalette = "gp";
      public const string ExtractFile = "ef";
      public const string Exit = "e";
      public const string FrameColor = "fc";
      public const string DisposalMethod = "fdm";
      public const string Duration = "fd";
      public const string ExtractFrames = "fx";
      public const string ExtractFrames2 = "fy";
      public const string FrameTransparencyColor = "ftc";
      public const string ShowGifInfo = "s";
      public const string IfConfirmOverwrite = "if";
      public const string LoadParameters = "load";
      public const string LoopAnimation = "l";
      public const string OutputFileName = "o";
      public const string ReductionMethod = "rm";
      public const string LoopCount = "lc";
      public const string Animation = "i";
      public const string StripComments = "sc";
      public const string SetFrameTransparency = "ft";
      #endregion
    }
    #endregion
  }
}
