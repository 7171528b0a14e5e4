/*
 * Wraps a shell stock icon as a native icon handle and draws it onto a GDI+ Graphics or a raw
 * device context. The icon kind and the large or small choice are kept in fields. Changing either
 * one through its property destroys the current handle and asks the shell for a new one. The
 * constructors only store the values, so CreateIcon must be called once before the first Paint
 * draws anything. The instance owns the handle, and Dispose releases it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.Win32;
using static Cyotek.Win32.NativeConstants;
using static Cyotek.Win32.NativeMethods;
using static Cyotek.Win32.NativeStructs;

namespace Cyotek.Windows.Forms
{
  public sealed class StockIconRenderer : IDisposable
  {
    #region Fields

    private StockIcon _icon;

    /// <summary>
    /// Native icon handle filled in by the shell; IntPtr.Zero means there is nothing to draw, and
    /// DestroyIcon releases it before it is replaced.
    /// </summary>
    private IntPtr _iconHandle;

    private bool _largeIcon;

    #endregion Fields

    #region Constructors

    public StockIconRenderer()
      : this(StockIcon.Shield)
    {
    }

    public StockIconRenderer(StockIcon icon)
      : this(icon, true)
    {
    }

    public StockIconRenderer(StockIcon icon, bool largeIcon)
    {
      this._icon = icon;
      this._largeIcon = largeIcon;
    }

    #endregion Constructors

    #region Properties

    [DefaultValue(typeof(StockIcon), "Shield")]
    [Category("Appearance")]
    public StockIcon Icon
    {
      get => this._icon;
      set
      {
        if (this._icon != value)
        {
          this._icon = value;

          this.CreateIcon();
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Size IconSize => this._largeIcon ? SystemInformation.IconSize : SystemInformation.SmallIconSize;

    [DefaultValue(true)]
    [Category("Behavior")]
    public bool LargeIcon
    {
      get => this._largeIcon;
      set
      {
        if (this._largeIcon != value)
        {
          this._largeIcon = value;

          this.CreateIcon();
        }
      }
    }

    #endregion Properties

    #region |  Public Methods |

    /// <summary>
    /// The old handle is always freed first so repeated calls don't pile up handles; when HasIcon
    /// rejects the icon value, the handle stays zero and Paint(Graphics) draws nothing.
    /// </summary>
    public void CreateIcon()
    {
      this.DestroyIcon();

      if (this.HasIcon())
      {
        SHSTOCKICONINFO info;

        info = new SHSTOCKICONINFO();

        // The shell reads cbSize to know the structure layout, so it has to be set before the
        // call.
        info.cbSize = Marshal.SizeOf(typeof(SHSTOCKICONINFO));

        SHGSI flags;

        flags = SHGSI.SHGSI_ICON;

        if (this._largeIcon)
        {
          flags |= SHGSI.SHGSI_LARGEICON;
        }
        else
        {
          flags |= SHGSI.SHGSI_SMALLICON;
        }

        SHGetStockIconInfo(this._icon, flags, ref info);

        this._iconHandle = info.hIcon;
      }
    }

    public void Dispose()
    {
      this.DestroyIcon();
    }

    public bool HasIcon()
    {
      // Accepts only values 0 through 180, so -1 or 181 give false.
      return (int)this._icon >= 0 && (int)this._icon < 181;
    }

    public void Paint(Graphics g, int x, int y)
    {
      if (this._iconHandle != IntPtr.Zero)
      {
        IntPtr hDc;

        // GDI+ treats the Graphics as locked while its DC is out, which is why it is released
        // straight after drawing.
        hDc = g.GetHdc();

        this.Paint(hDc, x, y);

        g.ReleaseHdc(hDc);
      }
    }

    public void Paint(IntPtr hDc, int x, int y)
    {
      // Width and height of 0 with DI_NORMAL draw the icon at its own size; unlike the Graphics
      // overload, this one does not check for a zero handle.
      DrawIconEx(hDc, x, y, this._iconHandle, 0, 0, 0, IntPtr.Zero, DI_NORMAL);
    }

    #endregion

    #region Private Members

    private void DestroyIcon()
    {
      if (this._iconHandle != IntPtr.Zero)
      {
        NativeMethods.DestroyIcon(this._iconHandle);

        this._iconHandle = IntPtr.Zero;
      }
    }

    #endregion
  }
}
