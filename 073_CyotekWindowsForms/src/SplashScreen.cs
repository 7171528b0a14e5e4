using System;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Cyotek.Drawing;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Provides methods to show and close the application splash screen
  /// </summary>
  /// <example>
  /// <code language="c#">
  ///   SplashScreen.Show();
  ///   SplashScreen.SetStatusMessage(&quot;Some progress message&quot;);
  ///   Thread.Sleep(1000);
  ///   SplashScreen.Close();
  /// </code>
  /// </example>
  public static class SplashScreen
  {
    #region Static Fields

    /// <summary>
    /// Assigned by ShowThreadProc on the splash thread, or by Show under Mono, and read from the
    /// calling thread. It is null before Show and after a successful Close.
    /// </summary>
    private static SplashForm _splashForm;

    /// <summary>
    /// Thread that runs the splash message loop. It stays null under Mono, and Close clears it
    /// without joining it.
    /// </summary>
    private static Thread _thread;

    #endregion Static Fields

    #region Properties

    /// <summary>
    /// Gets a value indicating whether the splash screen form is visible.
    /// </summary>
    public static bool IsVisible
    {
      // Scans Application.OpenForms instead of testing _splashForm, so it reports any SplashForm
      // in that collection, whichever thread opened it.
      get
      {
        var isVisible = false;
        foreach (Form openForm in Application.OpenForms)
        {
          if (openForm is SplashForm)
          {
            isVisible = true;
            break;
          }
        }
        return isVisible;
      }
    }

    #endregion Properties

    #region Static Methods

    /// <summary>
    /// Closes the splash screen if it is visible
    /// </summary>
    /// <returns><c>true</c> if the splash screen was closed, <c>false</c> otherwise.</returns>
    public static bool Close()
    {
      var result = false;

      var f = _splashForm;
      if (f != null)
      {
        // A form that is already disposed gives false and leaves _splashForm set, so a later Show
        // will not create a new splash.
        var disposed = _splashForm.IsDisposed;

        if (!disposed)
        {
          result = true;
        }

        if (result)
        {
          // Any exception from CloseSplash is swallowed, so the static fields are still reset and
          // the method still returns true.
          try
          {
            _splashForm.CloseSplash();
          }
          catch
          {
          }
          finally
          {
            _thread = null;
          }

          _splashForm = null;

          // Set it back to normal, just in case it became stuck
          Cursor.Current = Cursors.Default;
        }
      }

      return result;
    }

    /// <summary>
    /// Sets the status message displayed on the splash screen
    /// </summary>
    /// <param name="message">The message to display.</param>
    public static void SetStatusMessage(string message)
    {
      var f = _splashForm;
      if (f != null)
      {
        // Messages sent before Show or after Close are dropped without error.
        if (!_splashForm.IsDisposed)
        {
          _splashForm.SetStatusText(message);
        }
      }
    }

    /// <summary>
    /// Shows the splash screen if it is not currently visible
    /// </summary>
    public static void Show()
    {
      // A splash that already exists makes Show a no-op, so repeated calls never open a second
      // window.
      var f = _splashForm;
      if (f == null)
      {
        Cursor.Current = Cursors.AppStarting;

        // Mono's X11 driver reads the events of every thread's windows from one display connection,
        // so a message loop on a second thread takes events the main thread's layout waits for; Mono
        // also gives its one synchronization context control to the thread of the first control (the
        // splash) and raises ApplicationExit when that loop ends. Under Mono the splash is shown on
        // the calling thread.
        if (Type.GetType("Mono.Runtime") != null)
        {
          _splashForm = new SplashForm();
          _splashForm.Show();
          return;
        }

        // A background thread does not keep the process alive if Close is never called.
        _thread = new Thread(ShowThreadProc) { Name = "StartScreen-SplashThread", IsBackground = true };
        _thread.Start();

        // Blocks the caller until the splash thread has assigned the form and created its handle,
        // so an immediate SetStatusMessage or Close finds a usable form. There is no timeout.
        while (_splashForm == null || !_splashForm.IsHandleCreated)
        {
          Thread.Sleep(50);
        }
      }
    }

    private static void ShowThreadProc()
    {
      // Application.Run gives this thread its own message loop, which returns when the form closes
      // and lets the thread end.
      _splashForm = new SplashForm();
      Application.Run(_splashForm);
    }

    #endregion Static Methods
  }

  internal sealed class SplashForm : Form
  {
    #region Constants

    /// <summary>
    /// Hit-test value sent with WM_NCLBUTTONDOWN so Windows treats the press as a press on a title
    /// bar.
    /// </summary>
    private const int HTCAPTION = 0x0002;

    #endregion Constants

    #region Instance Fields

    private SplashContent _aboutInfo;

    #endregion Instance Fields

    #region Constructors

    public SplashForm()
    {
      SuspendLayout();

      AutoScaleMode = AutoScaleMode.Font;
      AutoScaleDimensions = new SizeF(6F, 13F);
      ClientSize = new Size(600, 300);
      ControlBox = false;
      FormBorderStyle = FormBorderStyle.None;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterScreen;
      // The form does all its own drawing in OnPaint, double-buffered, and repaints the whole
      // surface on resize.
      SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      Padding = new Padding(12);
      UseWaitCursor = true;

      ResumeLayout();

      // The form has no border, so BorderVisible makes SplashContent draw a one-pixel frame.
      _aboutInfo = new SplashContent { BorderVisible = true };
    }

    #endregion Constructors

    #region Properties

    public string StatusMessage
    {
      get { return _aboutInfo.StatusText; }
      set
      {
        _aboutInfo.StatusText = value;
        Invalidate();
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Does nothing until the handle exists. From another thread it marshals Close through Invoke,
    /// which waits for the form's thread to run it.
    /// </summary>
    public void CloseSplash()
    {
      if (!IsDisposed && IsHandleCreated)
      {
        if (InvokeRequired)
        {
          Invoke(new MethodInvoker(Close));
        }
        else
        {
          Close();
        }
      }
    }

    /// <summary>
    /// Releases the content's fonts and image along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if (_aboutInfo != null)
      {
        _aboutInfo.Dispose();
        _aboutInfo = null;
      }
    }

    /// <summary>
    /// base.OnPaint is not called, so Paint event handlers are not raised. SplashContent clears and
    /// fills the whole client area itself.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      _aboutInfo.PaintAbout(e.Graphics, ClientSize);
    }

    internal void SetStatusText(string message)
    {
      if (InvokeRequired)
      {
        // Re-enters this method on the form's thread and waits for it to finish.
        Invoke(new Action<string>(SetStatusText), message);
      }
      else
      {
        StatusMessage = message;

        Invalidate();
      }
    }

    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        // A left-button press anywhere in the client area is turned into a caption press, so the
        // borderless window can be dragged. The original message is not passed to base.
        case Cyotek.Win32.NativeConstants.WM_LBUTTONDOWN:
          Cyotek.Win32.NativeMethods.ReleaseCapture();
          Cyotek.Win32.NativeMethods.SendMessage(Handle, Cyotek.Win32.NativeConstants.WM_NCLBUTTONDOWN, HTCAPTION, 0);
          break;

        default:
          base.WndProc(ref m);
          break;
      }
    }

    #endregion Methods
  }

  internal sealed class SplashContent : IDisposable
  {
    #region Constants

    /// <summary>
    /// Gap between the image and the title, and the title's minimum left offset when there is no
    /// image.
    /// </summary>
    private const int _thickness = 12;
    private const int _watermarkPadding = 32;

    private const DrawTextFlags _textFlags = DrawTextFlags.NoPrefix | DrawTextFlags.WordBreak | DrawTextFlags.EndEllipsis | DrawTextFlags.ExpandTabs;

    #endregion Constants

    #region Static Fields

    /// <summary>
    /// Tried in order. GetFont falls back to the dialog font's family if neither is installed.
    /// </summary>
    private static readonly string[] _fontNames = new[] { "Segoe UI", "Tahoma" };

    #endregion Static Fields

    #region Instance Fields

    private readonly string _copyright;

    private readonly Font _copyrightFont;

    private readonly Image _image;

    private readonly string _productTitle;

    private readonly Font _productTitleFont;

    private Rectangle _copyRightRectangle;

    private Point _imageLocation;

    private Rectangle _productTitleRectangle;

    private string _statusMessage;

    private Point _titleLocation;

    /// <summary>
    /// Backing field for BorderVisible. When true, PaintAbout draws the frame.
    /// </summary>
    private bool _drawWatermark;

    #endregion Instance Fields

    #region Constructors

    public SplashContent()
    {
      // GetEntryAssembly can return null, for example when unmanaged code started the process.
      var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();

      _productTitle = AssemblyHelpers.GetProductTitle(assembly);
      _copyright = string.Intern(AssemblyHelpers.GetCopyright(assembly));
      _image = AssemblyHelpers.GetLargeAboutImage(assembly);

      _productTitleFont = GetFont(28, FontStyle.Bold);
      _copyrightFont = new Font(_productTitleFont.FontFamily, 9.0F, FontStyle.Regular, GraphicsUnit.Point);
    }

    #endregion Constructors

    #region Properties

    public bool BorderVisible
    {
      get { return _drawWatermark; }
      set { _drawWatermark = value;  }
    }

    public string StatusText
    {
      get { return _statusMessage; }
      set
      {
        _statusMessage = value;
        // Emptying the rectangle makes the next PaintAbout re-measure the new message.
        _copyRightRectangle = Rectangle.Empty;
      }
    }

    #endregion Properties

    #region Methods

    public void Dispose()
    {
      _image?.Dispose();
      _productTitleFont.Dispose();
      _copyrightFont.Dispose();
    }

    public void PaintAbout(Graphics graphics, Size size)
    {
      var width = (short)size.Width;
      var height = (short)size.Height;

      graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
      graphics.Clear(SystemColors.Window);

      if (_drawWatermark)
      {
        graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, width - 1, height - 1);
      }
      
      using (var context = new GdiContext(graphics))
      {
        // Layout is computed on the first paint and reused after that, unless the computed title
        // location is itself (0,0).
        if (_titleLocation.IsEmpty)
        {
          CreateCopyRight(context, width, height);
        }

        // The status rectangle is measured only after StatusText changes and only for non-empty
        // text.
        if (_copyRightRectangle.IsEmpty && !string.IsNullOrEmpty(_statusMessage))
        {
          CreateStatusMessage(context, width, height);
        }

        if (_image != null)
        {
          graphics.DrawImageUnscaled(_image, _imageLocation);
        }

        context.DrawString(_productTitle, _productTitleFont, _titleLocation.X, _titleLocation.Y, Color.FromArgb(71, 71, 71), SystemColors.Window, _textFlags);
        context.DrawString(_copyright, _copyrightFont, _productTitleRectangle, Color.FromArgb(149, 149, 149), _textFlags);
        if (!string.IsNullOrEmpty(_statusMessage))
        {
          context.DrawString(_statusMessage, _copyrightFont, _copyRightRectangle, Color.FromArgb(149, 149, 149), _textFlags);
        }
      }
    }

    #endregion Methods

    #region Private Members

    private Font GetFont(int size, FontStyle style)
    {
      Font result = null;

      for (var i = 0; i < _fontNames.Length; i++)
      {
        var name = _fontNames[i];

        // The Font constructor substitutes another family when the name is not installed.
        // Comparing Name detects that substitution and moves on to the next candidate.
        result = new Font(name, (float)size, style);
        if (result.Name == name)
        {
          break;
        }

        result.Dispose();
        result = null;
      }

      if (result == null)
      {
        result = new Font(SystemFonts.DialogFont.FontFamily, (float)size, style);
      }

      return result;
    }

    private void CreateCopyRight(GdiContext graphics, short width, short height)
    {
      // For a 128-pixel-wide image, offset is 140. With a 200x50 title on a 600x300 client area, X
      // is 140 + ((600 - 340) >> 1) = 270 and Y is (300 - 82) >> 1 = 109. The image then sits at X
      // 130, which centres image, gap and title as one group.
      var offset = _image != null && _image.Size.Width != 0 ? _image.Width + _thickness : _thickness;

      var imageSize = graphics.MeasureText(_productTitle, _productTitleFont, new Size(width, height), _textFlags);

      _titleLocation = new Point(offset + ((width - (imageSize.Width + offset)) >> 1), (height - (imageSize.Height + _watermarkPadding)) >> 1);

      if (_image != null)
      {
        _imageLocation = new Point(_titleLocation.X - offset, (height - (_image.Height + _watermarkPadding)) >> 1);
      }

      imageSize = graphics.MeasureText(_copyright, _copyrightFont, new Size(width, height), _textFlags);
      _productTitleRectangle = new Rectangle(width - (imageSize.Width + _watermarkPadding), height - (imageSize.Height + _watermarkPadding), imageSize.Width, imageSize.Height);
    }

    private void CreateStatusMessage(GdiContext graphics, short width, short height)
    {
      var containerSize = new Size(width, height);

      var size = graphics.MeasureText(_statusMessage, _copyrightFont, containerSize, _textFlags);
      // The status text sits 32 pixels in from the top-left, sized to the measured text and
      // word-wrapped within the client area.
      _copyRightRectangle = new Rectangle(_watermarkPadding, _watermarkPadding, size.Width, size.Height);
    }

    #endregion Private Members
  }
}
