using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Design;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Control that displays a system icon.
  /// </summary>
  [Designer(typeof(StockIconDesigner))]
  [DefaultProperty("Icon")]
  [DefaultEvent("IconChanged")]
  public class StockIconBox : Control
  {
    #region | Fields |

    /// <summary>
    /// Shared key for the handler in the Events list, so no delegate field is needed per instance.
    /// </summary>
    private static readonly object _iconChangedKey = new object();

    private Size _prefSize;
    private StockIconRenderer _renderer;

    #endregion

    #region | Constructors |

    /// <summary>
    /// Initializes a new instance of the <see cref="StockIconBox"/> class.
    /// </summary>
    public StockIconBox()
    {
      // Reduce flicker, and make sure we also paint our transparent background
      SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      // The icon box cannot take focus, which is also why TabIndex and TabStop are hidden from the
      // designer.
      SetStyle(ControlStyles.Selectable, false);

      this._renderer = new StockIconRenderer();
      // The renderer must exist before UpdateSize, because the size is derived from its icon size.
      this.UpdateSize();
    }

    #endregion

    #region | Public Events |

    /// <summary>
    /// Occurs when the value of the Icon property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler IconChanged
    {
      add => this.Events.AddHandler(_iconChangedKey, value);
      remove => this.Events.RemoveHandler(_iconChangedKey, value);
    }

    #endregion

    #region | Public Properties |

    /// <summary>
    /// Gets the default size of the control.
    /// </summary>
    protected override Size DefaultSize => this._prefSize;

    /// <summary>
    /// Gets or sets the font of the text displayed by the control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font
    {
      get => base.Font;
      set => base.Font = value;
    }

    /// <summary>
    /// Gets or sets the foreground color of the control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor
    {
      get => base.ForeColor;
      set => base.ForeColor = value;
    }

    /// <summary>
    /// Gets or sets the icon
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(StockIcon.Shield)]
    public StockIcon Icon
    {
      get => this._renderer.Icon;
      set
      {
        if (this._renderer.Icon != value)
        {
          this._renderer.Icon = value;

          // Only the icon changes here, not its size, so a repaint is enough. LargeIcon instead
          // resizes.
          this.Invalidate();

          this.OnIconChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use the large or small icons
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(true)]
    public bool LargeIcon
    {
      get => this._renderer.LargeIcon;
      set
      {
        if (this._renderer.LargeIcon != value)
        {
          this._renderer.LargeIcon = value;

          // The large/small switch changes the icon's pixel size, so the preferred size and the
          // current Size are recomputed.
          UpdateSize();
        }
      }
    }

    /// <summary>
    /// Gets or sets the tab order of the control within its container.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new int TabIndex
    {
      get => base.TabIndex;
      set => base.TabIndex = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool TabStop
    {
      get => base.TabStop;
      set => base.TabStop = value;
    }

    /// <summary>
    /// This property is not relevant for this class.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
      get => base.Text;
      set => base.Text = value;
    }

    #endregion

    #region | Public Methods |

    /// <summary>
    /// Retrieves the size of a rectangular area into which a control can be fitted.
    /// </summary>
    /// <param name="proposedSize">The custom-sized area for a control.</param>
    /// <returns>An ordered pair of type <see cref="T:System.Drawing.Size" /> representing the width and height of a rectangle.</returns>
    public override Size GetPreferredSize(Size proposedSize)
    {
      // Returns a fixed size whatever is proposed, so AutoSize and layout panels always get icon
      // plus padding.
      return this._prefSize;
    }

    #endregion

    #region | Protected Methods |

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; <c>false</c>
    /// to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The renderer is released only on an explicit dispose. The finalizer path leaves it to
        // its own cleanup.
        this._renderer.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.HandleCreated"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      // The icon is created once a window handle exists, after the base handler has run.
      this._renderer.CreateIcon();
    }

    /// <summary>
    /// Raises the <see cref="IconChanged"/> event.
    /// </summary>
    /// <param name="e">
    /// The <see cref="EventArgs"/> instance containing the event data.
    /// </param>
    protected virtual void OnIconChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_iconChangedKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="T:System.Windows.Forms.Control.PaddingChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnPaddingChanged(EventArgs e)
    {
      // The size is updated before the PaddingChanged handlers run, so they see the new Size.
      this.UpdateSize();

      base.OnPaddingChanged(e);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // The icon is drawn at the top-left padding offset. Right and bottom padding only add to the
      // size.
      this._renderer.Paint(e.Graphics, this.Padding.Left, this.Padding.Top);
    }

    #endregion

    #region | Private Methods |

    private void UpdateSize()
    {
      // The preferred size is the icon size plus the total padding. For example, a 32×32 icon with
      // padding 4 on every side gives 40×40.
      this._prefSize = this._renderer.IconSize;

      this._prefSize.Width += this.Padding.Horizontal;
      this._prefSize.Height += this.Padding.Vertical;

      // Setting Size here forces the control to this size every time the icon size or padding
      // changes.
      this.Size = this._prefSize;
    }

    #endregion
  }
}
