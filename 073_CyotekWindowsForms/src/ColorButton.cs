/*
 * Paints a swatch of Color at the left, with the colour's name or hex value beside it, or
 * DisplayText when no colour is set. A click first raises Click, then SelectingColor. If no
 * handler cancels, it opens a ColorDialog seeded with the current colour. An accepted dialog
 * result goes through the Color setter, so alpha stripping applies and ColorChanged fires only on
 * a real change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A button showing a colour swatch; clicking it picks a new colour with the colour dialog
  /// unless a SelectingColor handler cancels and supplies its own.
  /// </summary>
  [DefaultEvent(nameof(ColorChanged))]
  public class ColorButton : Button
  {
    #region Fields

    /// <summary>
    /// Each key object is shared by every instance and identifies its event in the control's Events
    /// list.
    /// </summary>
    private static readonly object _eventColorChanged = new object();

    private static readonly object _eventSelectingColor = new object();

    /// <summary>
    /// Color.Empty stands for no colour: no swatch fill is drawn and DisplayText is shown.
    /// </summary>
    private Color _color = Color.Empty;

    private string _displayText;

    private bool _showText = true;

    #endregion Fields

    #region Events

    public event EventHandler ColorChanged
    {
      add { this.Events.AddHandler(_eventColorChanged, value); }
      remove { this.Events.RemoveHandler(_eventColorChanged, value); }
    }

    public event CancelEventHandler SelectingColor
    {
      add { this.Events.AddHandler(_eventSelectingColor, value); }
      remove { this.Events.RemoveHandler(_eventSelectingColor, value); }
    }

    #endregion Events

    #region Properties

    public Color Color
    {
      get { return _color; }
      set
      {
        // Empty is left alone, so "no colour" survives even when alpha is ignored.
        if (this.IgnoreAlphaChannel && !value.IsEmpty)
        {
          // FromArgb gives an unnamed colour, so with alpha ignored a named colour such as Red
          // shows as #FF0000 rather than its name.
          value = Color.FromArgb(255, value);
        }

        // Setting the same value again raises nothing, which avoids repaint and handler loops.
        if (_color != value)
        {
          _color = value;
          this.OnColorChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(null)]
    public string DialogTitle { get; set; }

    /// <summary>
    /// The text shown when no colour is set.
    /// </summary>
    [DefaultValue(null)]
    public string DisplayText
    {
      get { return _displayText; }
      set
      {
        _displayText = value;
        this.Invalidate();
      }
    }

    [DefaultValue(false)]
    public bool IgnoreAlphaChannel { get; set; }

    [DefaultValue(true)]
    public bool ShowText
    {
      get { return _showText; }
      set
      {
        _showText = value;
        this.Invalidate();
      }
    }

    #endregion Properties

    #region Methods

    protected override void OnClick(EventArgs e)
    {
      CancelEventArgs args;

      base.OnClick(e);

      // SelectingColor runs after the base Click handlers, so those see the old colour.
      args = new CancelEventArgs();
      (this.Events[_eventSelectingColor] as CancelEventHandler)?.Invoke(this, args);

      // A cancelling handler replaces the dialog, for example to set Color itself.
      if (!args.Cancel)
      {
        using (ColorDialog dialog = new ColorDialog { Color = _color, FullOpen = true })
        {
          if (dialog.ShowDialog(this) == DialogResult.OK)
          {
            this.Color = dialog.Color;
          }
        }
      }
    }

    /// <summary>
    /// The repaint is queued before handlers run, so a handler that changes Color again just queues
    /// one more.
    /// </summary>
    protected virtual void OnColorChanged(EventArgs e)
    {
      this.Invalidate();

      (this.Events[_eventColorChanged] as EventHandler)?.Invoke(this, e);
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
      Rectangle swatch;
      string text;

      base.OnPaint(pevent);

      // A 6-pixel margin on every side: with text shown the swatch is a square as tall as the
      // button allows, so a 23-pixel-high button gets an 11x11 swatch at (6,6); without text it
      // stretches across the width.
      swatch = new Rectangle(6, 6, this.ShowText ? this.Height - 12 : this.Width - 12, this.Height - 12);

      if (!_color.IsEmpty)
      {
        using (Brush brush = new SolidBrush(_color))
        {
          pevent.Graphics.FillRectangle(brush, swatch);
        }
      }

      // The border is always drawn, so an empty colour still shows an outlined box.
      pevent.Graphics.DrawRectangle(SystemPens.ControlDark, swatch);

      if (this.ShowText)
      {
        // Alpha is masked off for the hex form: A=128, R=255, G=128, B=0 gives 0x80FF8000 &
        // 0xFFFFFF = 0xFF8000, shown as #FF8000.
        text = _color.IsEmpty ? _displayText : _color.IsNamedColor ? _color.Name : "#" + (_color.ToArgb() & 0xFFFFFF).ToString("X6");
        // The text runs from 4 pixels right of the swatch to 4 pixels from the right edge. It is
        // greyed when the button is disabled and cut with an ellipsis when too long.
        TextRenderer.DrawText(pevent.Graphics, text, this.Font, Rectangle.FromLTRB(swatch.Right + 4, 0, this.Width - 4, this.Height), this.Enabled ? this.ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
      }
    }

    #endregion Methods
  }
}
