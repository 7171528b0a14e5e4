/*
 * Shows one of the predefined Windows system icons in a non-selectable, double-buffered control
 * whose default size is the system icon size. The chosen icon is loaded with LoadImage as a shared
 * handle when the window handle is created and whenever the Icon property changes. Each load
 * invalidates the control, and OnPaint then draws the handle at the top-left corner.
 * SystemIcon.None clears the handle, so nothing is drawn. Changing Icon also raises IconChanged
 * through the control's event list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Win32;
using static Cyotek.Win32.NativeMethods;

namespace Cyotek.Windows.Forms
{
  [DefaultProperty(nameof(Icon))]
  [DefaultEvent(nameof(IconChanged))]
  public class SystemIconBox : Control
  {
    #region Constants

    private const int IMAGE_ICON = 1;

    private const int LR_DEFAULTSIZE = 64;

    private const int LR_SHARED = 32768;

    #endregion Constants

    #region Static Fields

    /// <summary>
    /// Key for IconChanged in the inherited Events list; a single shared instance makes add, remove
    /// and lookup refer to the same entry.
    /// </summary>
    private static readonly object _iconChanged = new object();

    #endregion Static Fields

    #region Fields

    private SystemIcon _icon;

    /// <summary>
    /// Handle from LoadImage loaded with LR_SHARED; zero means nothing is painted.
    /// </summary>
    private IntPtr _iconHandle;

    #endregion Fields

    #region |  Public Constructors  |

    public SystemIconBox()
    {
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

      this._icon = SystemIcon.WinLogo;
      this.SetStyle(ControlStyles.Selectable, false);
    }

    #endregion | Public Constructors |

    #region |  Overridden Public Properties  |

    public override string Text
    {
      get => base.Text;
      set => base.Text = value;
    }

    #endregion | Overridden Public Properties |

    #region |  Public Properties  |

    [DefaultValue(typeof(SystemIcon), "WinLogo")]
    [Category("Appearance")]
    public SystemIcon Icon
    {
      get => this._icon;
      set
      {
        if (this._icon != value)
        {
          this._icon = value;

          this.OnIconChanged(EventArgs.Empty);
        }
      }
    }

    #endregion | Public Properties |

    #region |  Public Events  |

    [Category("Property Changed")]
    public event EventHandler IconChanged
    {
      add => this.Events.AddHandler(_iconChanged, value);
      remove => this.Events.RemoveHandler(_iconChanged, value);
    }

    #endregion | Public Events |

    #region |  Overridden Protected Properties  |

    protected override Size DefaultSize => SystemInformation.IconSize;

    #endregion | Overridden Protected Properties |

    #region |  Protected Methods  |

    /// <summary>
    /// The icon is reloaded before handlers run, so handlers already see the new handle; overrides
    /// should call base to keep both steps.
    /// </summary>
    protected virtual void OnIconChanged(EventArgs e)
    {
      this.GenerateIcon();

      EventHandler handler;

      handler = (EventHandler)this.Events[_iconChanged];

      handler?.Invoke(this, e);
    }

    #endregion | Protected Methods |

    #region |  Overridden Protected Methods  |

    /// <summary>
    /// Loads the icon once the window exists; this covers the initial WinLogo value, which the
    /// constructor sets on the field directly and which therefore never goes through OnIconChanged.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      this.GenerateIcon();
    }

    private void GenerateIcon()
    {
      if (this._icon != SystemIcon.None)
      {
        // The enum value is passed as the resource identifier with a null module handle; because
        // width and height are 0, LR_DEFAULTSIZE makes the system metric size apply.
        this._iconHandle = LoadImage(IntPtr.Zero, (int)this._icon, IMAGE_ICON, 0, 0, LR_DEFAULTSIZE | LR_SHARED);
      }
      else
      {
        this._iconHandle = IntPtr.Zero;
      }

      this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      if (this._iconHandle != IntPtr.Zero)
      {
        IntPtr hdc;

        hdc = e.Graphics.GetHdc();
        // The finally block returns the DC to the Graphics even when drawing throws.
        try
        {
          DrawIconEx(hdc, 0, 0, this._iconHandle, 0, 0, 0, IntPtr.Zero, DI_NORMAL | DI_DEFAULTSIZE);
        }
        finally
        {
          e.Graphics.ReleaseHdc(hdc);
        }
      }
    }

    #endregion | Overridden Protected Methods |
  }
}
