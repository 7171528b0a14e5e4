/*
 * Draws and measures text with the Win32 DrawTextEx call on the device context of a GDI+ Graphics,
 * rather than with GDI+ text drawing. The public DrawString overloads turn coordinates,
 * StringAlignment values or default flags into DrawTextFlags and pass them to the private
 * DrawString that takes an antiAlias flag. That method builds a native font, sets the text and
 * background colours, and draws. GetContentRectangle uses MeasureText to move and shrink the
 * layout rectangle for vertically centred or bottom-aligned text. MeasureText borrows the device
 * context of Graphics, or of a temporary 1x1 bitmap when Graphics is null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Cyotek.Win32;

namespace Cyotek.Drawing;

/// <summary>
/// Provides simple access the GDI/GDI+ subsystems
/// </summary>
public sealed class GdiContext : IDisposable
{
    #region Properties

    /// <summary>
    /// Surface whose device context is borrowed for every draw and measure call. Drawing uses it
    /// with no null check, so it must be set first. MeasureText falls back to a scratch surface
    /// when it is null. Dispose only clears the reference and never disposes the Graphics.
    /// </summary>
    public Graphics Graphics { get; set; }

    /// <summary>
    /// Gets a value indicating whether this object is disposed.
    /// </summary>
    /// <value><c>true</c> if this object is disposed; otherwise, <c>false</c>.</value>
    [System.ComponentModel.Browsable(false)]
    public bool IsDisposed { get; private set; }

    #endregion Properties

    #region Constructors

    public GdiContext()
    {
    }

    public GdiContext(Graphics graphics)
        : this()
    {
        this.Graphics = graphics;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Color.Empty has alpha 0, so the private DrawString chooses the transparent background mode
    /// and nothing is painted behind the glyphs.
    /// </summary>
    public void DrawString(string text, Font font, Rectangle layoutRectangle, Color textColor, DrawTextFlags flags) => this.DrawString(text, font, layoutRectangle, textColor, Color.Empty, flags);

    public void DrawString(string text, Font font, Rectangle layoutRectangle, Color textColor, Color backgroundColor)
    {
        DrawTextFlags flags;

        // The defaults carry no alignment or wrapping flags, so the overload at 136 never
        // recalculates the rectangle for this call.
        flags = GetDefaultDrawTextFlags();
        this.DrawString(text, font, layoutRectangle, textColor, backgroundColor, flags);
    }

    public Rectangle GetContentRectangle(string text, Font font, Rectangle layoutRectangle, StringAlignment alignment, StringAlignment lineAlignment)
    {
        DrawTextFlags flags;

        flags = ConvertAlignment(layoutRectangle, alignment, lineAlignment);

        return this.GetContentRectangle(text, font, layoutRectangle, flags);
    }

    /// <summary>
    /// Returns the input unchanged unless vertical centring or bottom alignment is requested, or a
    /// dimension is zero. Example: layout (0,10,100,50) with VerticalCenter and a measured height
    /// of 20 gives y = 10 + (50-20)/2 = 25, which returns (0,25,100,20).
    /// </summary>
    public Rectangle GetContentRectangle(string text, Font font, Rectangle layoutRectangle, DrawTextFlags flags)
    {
        bool center;
        bool bottom;

        center = (flags & DrawTextFlags.VerticalCenter) != 0;
        bottom = (flags & DrawTextFlags.Bottom) != 0;

        if (center || bottom || (layoutRectangle.Width == 0) || (layoutRectangle.Height == 0))
        {
            Size size;
            int y;

            size = this.MeasureText(text, font, layoutRectangle.Size, flags);

            // Width is taken from the measurement only when it was zero. Height is replaced by the
            // measured height whenever either dimension is zero, even if only the width was zero.
            if ((layoutRectangle.Width == 0) || (layoutRectangle.Height == 0))
            {
                if (layoutRectangle.Width == 0)
                {
                    layoutRectangle.Width = size.Width;
                }

                layoutRectangle.Height = size.Height;
            }

            if (center)
            {
                y = layoutRectangle.Y + ((layoutRectangle.Height - size.Height) / 2);
            }
            else
            {
                if (bottom)
                {
                    y = layoutRectangle.Y + (layoutRectangle.Height - size.Height);
                }
                else
                {
                    y = layoutRectangle.Y;
                }
            }

            // When the text is taller than the box, y falls above the top edge. For example,
            // bottom alignment with box height 50 and text height 80 gives y = Y - 30. Max keeps
            // the original Y and Min keeps the height at 50, so overflowing text stays anchored at
            // the top.
            layoutRectangle.Y = Math.Max(layoutRectangle.Y, y);

            layoutRectangle.Height = Math.Min(size.Height, layoutRectangle.Height);
        }

        return layoutRectangle;
    }

    /// <summary>
    /// The background is filled over the original rectangle before that rectangle is narrowed to
    /// the measured text block. The fill therefore covers the whole box, while the text occupies
    /// only its content rectangle.
    /// </summary>
    public void DrawString(string text, Font font, Rectangle layoutRectangle, Color textColor, Color backgroundColor, StringAlignment alignment, StringAlignment lineAlignment, bool antiAlias)
    {
        DrawTextFlags flags;
        Rectangle backgroundRectangle;

        flags = ConvertAlignment(layoutRectangle, alignment, lineAlignment);

        backgroundRectangle = layoutRectangle;
        layoutRectangle = GetContentRectangle(text, font, layoutRectangle, flags);

        // Any non-zero alpha is filled through GDI+, which honours translucency. The GDI
        // background at 328 is only used for fully opaque colours.
        if (backgroundColor.A > 0)
        {
            using Brush brush = new SolidBrush(backgroundColor);
            this.Graphics.FillRectangle(brush, backgroundRectangle);
        }

        this.DrawString(text, font, layoutRectangle, textColor, backgroundColor, flags, antiAlias);
    }

    public void DrawString(string text, Font font, int x, int y, int w, int h, Color textColor) => this.DrawString(text, font, x, y, w, h, textColor, Color.Empty);

    /// <summary>
    /// Passes StringAlignment.Near as the horizontal alignment. The chain through 156, 162 and 164
    /// ends at 111 with near vertical alignment and antiAlias true.
    /// </summary>
    public void DrawString(string text, Font font, int x, int y, int w, int h, Color textColor, Color backgroundColor) => this.DrawString(text, font, x, y, w, h, textColor, backgroundColor, StringAlignment.Near);

    public void DrawString(string text, Font font, int x, int y, int w, int h, Color textColor, Color backgroundColor, DrawTextFlags flags) => this.DrawString(text, font, new Rectangle(x, y, w, h), textColor, backgroundColor, flags);

    /// <summary>
    /// The rectangle is recalculated only when the flags combine WordBreak or SingleLine with
    /// Bottom or VerticalCenter. This overload always draws anti-aliased.
    /// </summary>
    public void DrawString(string text, Font font, Rectangle layoutRectangle, Color textColor, Color backgroundColor, DrawTextFlags flags)
    {
        bool calculate;
        bool wrap;
        bool bottom;
        bool center;

        wrap = (flags & (DrawTextFlags.WordBreak | DrawTextFlags.SingleLine)) != 0;
        bottom = (flags & DrawTextFlags.Bottom) != 0;
        center = (flags & DrawTextFlags.VerticalCenter) != 0;
        calculate = wrap && (bottom || center);

        if (calculate)
        {
            layoutRectangle = this.GetContentRectangle(text, font, layoutRectangle, flags);
        }

        this.DrawString(text, font, layoutRectangle, textColor, backgroundColor, flags, true);
    }

    public void DrawString(string text, Font font, int x, int y, int w, int h, Color textColor, Color backgroundColor, StringAlignment alignment) => this.DrawString(text, font, x, y, w, h, textColor, backgroundColor, alignment, StringAlignment.Near);

    public void DrawString(string text, Font font, int x, int y, int w, int h, Color textColor, StringAlignment alignment) => this.DrawString(text, font, x, y, w, h, textColor, Color.Empty, alignment, StringAlignment.Near);

    public void DrawString(string text, Font font, int x, int y, int w, int h, Color textColor, StringAlignment alignment, StringAlignment lineAlignment) => this.DrawString(text, font, x, y, w, h, textColor, Color.Empty, alignment, lineAlignment);

    public void DrawString(string text, Font font, int x, int y, int w, int h, Color textColor, Color backgroundColor, StringAlignment alignment, StringAlignment lineAlignment) => this.DrawString(text, font, x, y, w, h, textColor, backgroundColor, alignment, lineAlignment, true);

    public void DrawString(string text, Font font, int x, int y, int w, int h, Color textColor, Color backgroundColor, StringAlignment alignment, StringAlignment lineAlignment, bool antiAlias) => this.DrawString(text, font, new Rectangle(x, y, w, h), textColor, backgroundColor, alignment, lineAlignment, antiAlias);

    public void DrawString(string text, Font font, int x, int y, Color textColor) => this.DrawString(text, font, x, y, textColor, Color.Empty);

    /// <summary>
    /// A width and height of zero reach ConvertAlignment, which adds SingleLine.
    /// GetContentRectangle then sizes the rectangle from the measured text.
    /// </summary>
    public void DrawString(string text, Font font, int x, int y, Color textColor, Color backgroundColor) => this.DrawString(text, font, x, y, 0, 0, textColor, backgroundColor);

    /// <summary>
    /// Measures with no maximum size and default flags, so the rectangle fits the text at (x,y).
    /// The given flags affect only drawing.
    /// </summary>
    public void DrawString(string text, Font font, int x, int y, Color textColor, Color backgroundColor, DrawTextFlags flags)
    {
        Size size;

        size = this.MeasureText(text, font);
        this.DrawString(text, font, new Rectangle(new Point(x, y), size), textColor, backgroundColor, flags);
    }

    /// <summary>
    /// Width w with height 0 reaches 111. The nonzero width adds WordBreak and EndEllipsis, and the
    /// zero height is replaced by the measured wrapped height.
    /// </summary>
    public void DrawString(string text, Font font, int x, int y, int w, Color textColor) => this.DrawString(text, font, x, y, w, 0, textColor);

    public Size MeasureText(string text, Font font) => this.MeasureText(text, font, Size.Empty);

    /// <summary>
    /// A nonzero maximum width adds WordBreak and EndEllipsis, so the measurement wraps at that
    /// width. A zero width leaves the default flags unchanged.
    /// </summary>
    public Size MeasureText(string text, Font font, Size maximumSize)
    {
        DrawTextFlags flags;

        flags = GetDefaultDrawTextFlags();

        if (maximumSize.Width != 0)
        {
            flags |= DrawTextFlags.WordBreak | DrawTextFlags.EndEllipsis;
        }

        return this.MeasureText(text, font, maximumSize, flags);
    }

    /// <summary>
    /// Null text returns Size.Empty without touching any device context. The nested try/finally
    /// blocks undo the steps in reverse order: restore the old font, delete the HFONT, release the
    /// HDC, then dispose the scratch surface.
    /// </summary>
    public Size MeasureText(string text, Font font, Size maximumSize, DrawTextFlags flags)
    {
        Size size;

        if (text != null)
        {
            Graphics graphics;
            MeasureSurface surface;

            surface = null;
            graphics = this.Graphics;

            // No Graphics is attached, so a 1x1 bitmap surface supplies a device context for
            // measuring. It is disposed in the outer finally block.
            if (graphics == null)
            {
                surface = new MeasureSurface();
                graphics = surface.Canvas;
            }

            flags |= DrawTextFlags.CalcRect; // only calculate the bounds, don't draw anything

            try
            {
                IntPtr hdc;

                hdc = graphics.GetHdc();

                try
                {
                    IntPtr logFont;
                    IntPtr oldFont;

                    // ToHfont creates a GDI font handle that this method owns. It is freed with
                    // DeleteObject at 255.
                    logFont = font.ToHfont();

                    try
                    {
                        NativeStructs.NativeRect rect;
                        NativeStructs.NativeDrawTextParams textParams;

                        rect = default;
                        // The rectangle starts at (0,0), so its right and bottom edges act as the
                        // maximum width and height for the calculation.
                        rect.Right = maximumSize.Width;
                        rect.Bottom = maximumSize.Height;

                        textParams = default;
                        textParams.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(NativeStructs.NativeDrawTextParams));

                        oldFont = NativeMethods.SelectObject(hdc, logFont); // required otherwise measure will fail
                        try
                        {
                            NativeMethods.DrawTextEx(hdc, text, text.Length, ref rect, (uint)flags, ref textParams);
                        }
                        finally
                        {
                            // The previous font is selected back before the HFONT is deleted, so
                            // the handle is no longer selected into the context when it is freed.
                            NativeMethods.SelectObject(hdc, oldFont);
                        }

                        // With CalcRect, DrawTextEx rewrites rect to the text bounds. For example,
                        // a returned rect of (0,0,80,30) gives Size(80,30).
                        size = new Size(rect.Right - rect.Left, rect.Bottom - rect.Top);
                    }
                    finally
                    {
                        NativeMethods.DeleteObject(logFont);
                    }
                }
                finally
                {
                    graphics.ReleaseHdc(hdc);
                }
            }
            finally
            {
                if (surface != null)
                {
                    surface.Dispose();
                }
            }
        }
        else
        {
            size = Size.Empty;
        }

        return size;
    }

    /// <summary>
    /// Only clears the Graphics reference and sets IsDisposed. A second call does nothing.
    /// </summary>
    private void DiscardUnmanagedResources(bool disposing)
    {
        if (!this.IsDisposed)
        {
            if (disposing)
            {
                this.Graphics = null;
            }

            this.IsDisposed = true;
        }
    }

    private void DrawString(string text, Font font, Rectangle layoutRectangle, Color textColor, Color backgroundColor, DrawTextFlags flags, bool antiAlias)
    {
        const byte DefaultQuality = 0;
        const byte NonAntialiasedQuality = 3;

        if (text != null)
        {
            Graphics graphics;
            NativeStructs.NativeLogFont logFont;
            NativeStructs.NativeRect r;
            NativeStructs.NativeDrawTextParams tp;
            IntPtr dc;

            graphics = this.Graphics;

            logFont = new NativeStructs.NativeLogFont();
            font.ToLogFont(logFont);
            // With antiAlias true, the default quality leaves smoothing to the system setting.
            // With false, the font is created without anti-aliasing.
            logFont.lfQuality = antiAlias ? DefaultQuality : NonAntialiasedQuality;

            // The Win32 rect stores edges, not a size. For example, layout (10,20,100,30) becomes
            // Left 10, Top 20, Right 110, Bottom 50.
            r = default;
            r.Left = layoutRectangle.Left;
            r.Top = layoutRectangle.Top;
            r.Right = layoutRectangle.Right;
            r.Bottom = layoutRectangle.Bottom;

            tp = default;
            tp.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(NativeStructs.NativeDrawTextParams));

            dc = graphics.GetHdc();
            try
            {
                IntPtr ptrFont;
                IntPtr oldFont;

                NativeMethods.SetTextColor(dc, ColorExtensions.ToRgb(textColor));

                // Only a background with alpha 255 is painted by GDI, in opaque mode with
                // SetBkColor. Translucent colours and Color.Empty use transparent mode.
                if (backgroundColor.A != byte.MaxValue)
                {
                    NativeMethods.SetBkMode(dc, NativeConstants.ItemState.Transparent);
                }
                else
                {
                    NativeMethods.SetBkMode(dc, NativeConstants.ItemState.Opaque);
                    NativeMethods.SetBkColor(dc, ColorExtensions.ToRgb(backgroundColor));
                }

                // The font is built from the LOGFONT, not with ToHfont, so that the quality
                // override above takes effect. It is deselected and deleted in the finally block.
                ptrFont = NativeMethods.CreateFontIndirect(logFont);
                oldFont = NativeMethods.SelectObject(dc, ptrFont);

                try
                {
                    NativeMethods.DrawTextEx(dc, text, text.Length, ref r, (uint)flags, ref tp);
                }
                finally
                {
                    NativeMethods.SelectObject(dc, oldFont);
                    NativeMethods.DeleteObject(ptrFont);
                }
            }
            finally
            {
                graphics.ReleaseHdc(dc);
            }
        }
    }

    /// <summary>
    /// Near adds no horizontal or vertical flag, so text stays left and top aligned. The
    /// rectangle's height is not considered. Example: Center/Far with width 100 gives the defaults
    /// plus Center, WordBreak, EndEllipsis and Bottom.
    /// </summary>
    private DrawTextFlags ConvertAlignment(Rectangle rectangle, StringAlignment hAlignment, StringAlignment vAlignment)
    {
        DrawTextFlags result;

        result = GetDefaultDrawTextFlags();

        switch (hAlignment)
        {
            case StringAlignment.Center:
                result |= DrawTextFlags.Center;
                break;

            case StringAlignment.Far:
                result |= DrawTextFlags.Right;
                break;
        }

        // A zero width would leave no room to wrap, so the text is kept on one line.
        // GetContentRectangle then takes its width from the measurement.
        if (rectangle.Width == 0)
        {
            result |= DrawTextFlags.SingleLine;
        }
        else
        {
            result |= DrawTextFlags.WordBreak | DrawTextFlags.EndEllipsis;
        }

        switch (vAlignment)
        {
            case StringAlignment.Center:
                result |= DrawTextFlags.VerticalCenter;
                break;

            case StringAlignment.Far:
                result |= DrawTextFlags.Bottom;
                break;
        }

        return result;
    }

    /// <summary>
    /// NoPrefix makes DrawTextEx draw an ampersand literally instead of underlining the next
    /// character.
    /// </summary>
    private static DrawTextFlags GetDefaultDrawTextFlags() => DrawTextFlags.NoPrefix | DrawTextFlags.NoFullWidthCharBreak;

    public void Dispose()
    {
        this.DiscardUnmanagedResources(true);
    }

    #endregion Methods

    #region Classes

    /// <summary>
    /// Owns a 1x1 32bpp bitmap and a Graphics over it, and exists only to provide a device context
    /// for measuring. Dispose frees the Graphics before the bitmap and nulls both, so a repeat call
    /// does nothing.
    /// </summary>
    private sealed class MeasureSurface : IDisposable
    {
        #region Constructors

        public MeasureSurface()
        {
            this.Bitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
            this.Canvas = Graphics.FromImage(this.Bitmap);
        }

        #endregion Constructors

        #region Properties

        public Graphics Canvas { get; private set; }

        private Image Bitmap { get; set; }

        #endregion Properties

        #region Methods

        public void Dispose()
        {
            if (this.Canvas != null)
            {
                this.Canvas.Dispose();
                this.Canvas = null;
            }

            if (this.Bitmap != null)
            {
                this.Bitmap.Dispose();
                this.Bitmap = null;
            }
        }

        #endregion Methods
    }

    #endregion Classes
}
