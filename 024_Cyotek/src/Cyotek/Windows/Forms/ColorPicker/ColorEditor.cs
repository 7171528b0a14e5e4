/*
 * Shows one HslColor as a hex text box and seven numeric boxes: R, G, B and A at indices 0–3, and
 * H, S and L at indices 4–6. An edit in any of them becomes that colour again. Box changes and hex
 * parsing both go through SetColor, which stores the colour, refreshes the other fields through
 * UpdateFields and raises ColorChanged. UpdateFields sets _updating so that its own writes to the
 * boxes are ignored by BoxValueChangedHandler. OnLayout and GetPreferredSize share a row height
 * (the hex box height plus 3 pixels) and read the same alpha, label and orientation flags.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Edits a colour as hex text and as red, green, blue, alpha and hue, saturation, lightness
  /// values; the channels are stacked, or in an RGB and an HSL column when horizontal.
  /// </summary>
  [DefaultEvent(nameof(ColorChanged))]
  public class ColorEditor : UserControl
  {
    #region Static Fields

    /// <summary>
    /// Key of ColorChanged in the control's Events list.
    /// </summary>
    private static readonly object _eventColorChanged = new object();

    #endregion

    #region Fields

    /// <summary>
    /// Indexed like the names in the constructor; each box's Tag holds its index, which
    /// BoxValueChangedHandler reads back.
    /// </summary>
    private readonly System.Windows.Forms.NumericUpDown[] _boxes;

    private readonly Label[] _headers;

    private readonly TextBox _hexTextBox;

    private readonly Label[] _labels;

    private HslColor _hslColor = new HslColor(Color.Black);

    private Orientation _orientation = Orientation.Vertical;

    private bool _showAlphaChannel = true;

    private bool _showColorSpaceLabels = true;

    /// <summary>
    /// True while UpdateFields writes the boxes, so their ValueChanged events do not feed back into
    /// SetColor.
    /// </summary>
    private bool _updating;

    #endregion

    #region Constructors

    public ColorEditor()
    {
      string[] names;
      int[] maximums;

      this.SuspendLayout();
      names = new[] { "R", "G", "B", "A", "H", "S", "L" };
      // Box ranges are 0–255 for the RGBA channels, 0–359 degrees for hue, and 0–100 percent for
      // saturation and lightness.
      maximums = new[] { 255, 255, 255, 255, 359, 100, 100 };
      _boxes = new System.Windows.Forms.NumericUpDown[names.Length];
      _labels = new Label[names.Length];
      _headers = new[] { new Label { Text = "RGB", AutoSize = true }, new Label { Text = "HSL", AutoSize = true } };
      _hexTextBox = new TextBox { Width = 70 };
      _hexTextBox.Leave += this.HexTextBoxLeaveHandler;
      _hexTextBox.KeyDown += this.HexTextBoxKeyDownHandler;

      // Added first so that OnLayout can reach this label as Controls[0].
      this.Controls.Add(new Label { Text = "Hex", AutoSize = true, Tag = "hex" });
      this.Controls.Add(_hexTextBox);
      this.Controls.AddRange(_headers);

      for (int i = 0; i < names.Length; i++)
      {
        _labels[i] = new Label { Text = names[i], AutoSize = true };
        _boxes[i] = new System.Windows.Forms.NumericUpDown { Maximum = maximums[i], Width = 50, Tag = i };
        _boxes[i].ValueChanged += this.BoxValueChangedHandler;
        this.Controls.Add(_labels[i]);
        this.Controls.Add(_boxes[i]);
      }

      this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      // Fills every field from the initial black before layout resumes.
      this.UpdateFields();
      this.ResumeLayout();
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler ColorChanged
    {
      add { this.Events.AddHandler(_eventColorChanged, value); }
      remove { this.Events.RemoveHandler(_eventColorChanged, value); }
    }

    #endregion

    #region Properties

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Black")]
    public Color Color
    {
      get { return _hslColor.ToRgbColor(); }
      set { this.HslColor = new HslColor(value); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HslColor HslColor
    {
      get { return _hslColor; }
      // Rewrites every field, because no source is passed, and raises ColorChanged even when the
      // value is unchanged.
      set
      {
        _hslColor = value;
        this.UpdateFields();
        this.OnColorChanged(EventArgs.Empty);
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Orientation), "Vertical")]
    public Orientation Orientation
    {
      get { return _orientation; }
      set
      {
        _orientation = value;
        this.PerformLayout();
      }
    }

    /// <summary>
    /// Gets or sets whether hex text without an alpha part keeps the current alpha (otherwise it is opaque).
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(false)]
    public bool PreserveAlphaChannel { get; set; }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool ShowAlphaChannel
    {
      get { return _showAlphaChannel; }
      set
      {
        _showAlphaChannel = value;
        this.PerformLayout();
      }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool ShowColorSpaceLabels
    {
      get { return _showColorSpaceLabels; }
      set
      {
        _showColorSpaceLabels = value;
        this.PerformLayout();
      }
    }

    #endregion

    #region Methods

    public override Size GetPreferredSize(Size proposedSize)
    {
      int header;
      int rgb;
      int rows;

      header = _showColorSpaceLabels ? 1 : 0;
      rgb = header + (_showAlphaChannel ? 4 : 3);
      // One row for the hex box, then the channel rows. Side by side only the taller column
      // counts; stacked, both columns add up. With labels and alpha shown, horizontal gives 1 +
      // max(5, 4) = 6 rows and vertical gives 1 + 5 + 4 = 10.
      rows = 1 + (_orientation == Orientation.Horizontal ? Math.Max(rgb, header + 3) : rgb + header + 3);

      return new Size(_orientation == Orientation.Horizontal ? 220 : 110, rows * (_hexTextBox.Height + 3));
    }

    protected virtual void OnColorChanged(EventArgs e)
    {
      (this.Events[_eventColorChanged] as EventHandler)?.Invoke(this, e);
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      int rowHeight;
      int columnWidth;
      int top;

      base.OnLayout(e);

      rowHeight = _hexTextBox.Height + 3;
      // A horizontal layout splits the width into two columns of at least 90 pixels each, and the
      // HSL column starts at columnWidth.
      columnWidth = _orientation == Orientation.Horizontal ? Math.Max(90, this.ClientSize.Width / 2) : this.ClientSize.Width;

      this.Controls[0].Location = new Point(0, 3);
      _hexTextBox.Location = new Point(30, 0);
      top = rowHeight;

      for (int i = 0; i < _boxes.Length; i++)
      {
        bool visible;
        int left;

        // Only the alpha box (index 3) can be hidden, and a hidden box takes no row.
        visible = i != 3 || _showAlphaChannel;
        left = _orientation == Orientation.Horizontal && i > 3 ? columnWidth : 0;

        // Indices 0 and 4 start the RGB and HSL groups, and i / 4 picks header 0 or 1. Side by
        // side, the HSL group goes back up to the row under the hex box.
        if (i == 0 || i == 4)
        {
          if (i == 4 && _orientation == Orientation.Horizontal)
          {
            top = rowHeight;
          }

          _headers[i / 4].Visible = _showColorSpaceLabels;
          _headers[i / 4].Location = new Point(left, top + 3);
          top += _showColorSpaceLabels ? rowHeight : 0;
        }

        _labels[i].Visible = visible;
        _boxes[i].Visible = visible;

        if (visible)
        {
          // Each label sits 3 pixels lower than its box so its text lines up with the box's text.
          _labels[i].Location = new Point(left, top + 3);
          _boxes[i].Location = new Point(left + 30, top);
          // Box width is columnWidth − 36, held within 40–80: a 110-pixel column gives 74, and the
          // 90-pixel minimum gives 54.
          _boxes[i].Width = Math.Max(40, Math.Min(columnWidth - 36, 80));
          top += rowHeight;
        }
      }
    }

    private void BoxValueChangedHandler(object sender, EventArgs e)
    {
      if (!_updating)
      {
        int index;

        index = (int)((Control)sender).Tag;

        // An RGB or alpha box builds the colour from ARGB and passes no source, so the HSL boxes
        // are recomputed as well.
        if (index < 4)
        {
          this.SetColor(new HslColor(Color.FromArgb((int)_boxes[3].Value, (int)_boxes[0].Value, (int)_boxes[1].Value, (int)_boxes[2].Value)), null);
        }
        else
        {
          // An HSL box scales the percentages to fractions (S 50 → 0.5) and takes alpha from box
          // 3. Passing the box as the source leaves all three HSL boxes as they were typed.
          this.SetColor(new HslColor((int)_boxes[3].Value, (double)_boxes[4].Value, (double)_boxes[5].Value / 100, (double)_boxes[6].Value / 100), (Control)sender);
        }
      }
    }

    private void HexTextBoxKeyDownHandler(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        this.ParseHex();
      }
    }

    private void HexTextBoxLeaveHandler(object sender, EventArgs e)
    {
      this.ParseHex();
    }

    private void ParseHex()
    {
      string text;

      // Surrounding spaces and a leading '#' are both accepted.
      text = _hexTextBox.Text.Trim().TrimStart('#');

      // Anything but 6 or 8 hex digits is rejected. Eight digits can exceed int.MaxValue, and
      // HexNumber parsing then yields a negative int.
      if ((text.Length == 6 || text.Length == 8) && int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int value))
      {
        int alpha;

        // 8 digits are RRGGBBAA
        alpha = text.Length == 8 ? value & 0xFF : this.PreserveAlphaChannel ? _hslColor.A : 255;
        // The unsigned shift drops the AA byte, so FF000080 gives alpha 0x80 and colour FF0000.
        // Six digits keep the current alpha only when PreserveAlphaChannel is set; otherwise alpha
        // is 255.
        value = text.Length == 8 ? (int)((uint)value >> 8) : value;

        // Color.FromArgb(value) reads the RGB bytes, and the outer FromArgb replaces their alpha.
        this.SetColor(new HslColor(Color.FromArgb(alpha, Color.FromArgb(value))), _hexTextBox);
      }
      else
      {
        // Invalid text is replaced by the text of the current colour, and all boxes are refreshed.
        this.UpdateFields();
      }
    }

    private void SetColor(HslColor color, Control source)
    {
      _hslColor = color;
      this.UpdateFields(source);
      this.OnColorChanged(EventArgs.Empty);
    }

    private void UpdateFields(Control source = null)
    {
      Color color;

      _updating = true;
      color = _hslColor.ToRgbColor();

      // The hex box is not rewritten while it is the source, so the text stays as the user typed
      // it.
      if (source != _hexTextBox)
      {
        // Opaque colours show RRGGBB: ToArgb formatted as X8 is AARRGGBB, and Substring(2) drops
        // the FF. Otherwise the shift pushes alpha out of the top and the OR puts it back at the
        // end, so 0x80FF0000 becomes FF000080.
        _hexTextBox.Text = color.A == 255 ? color.ToArgb().ToString("X8").Substring(2) : ((color.ToArgb() << 8) | color.A).ToString("X8");
      }

      _boxes[0].Value = color.R;
      _boxes[1].Value = color.G;
      _boxes[2].Value = color.B;
      _boxes[3].Value = color.A;

      // H, S and L are refreshed from _hslColor only when there is no source or the source is the
      // hex box. They are rounded and clamped to the box ranges, e.g. S 0.456 → 46.
      if (source == null || source == _hexTextBox)
      {
        _boxes[4].Value = (decimal)Math.Max(0, Math.Min(359, Math.Round(_hslColor.H)));
        _boxes[5].Value = (decimal)Math.Max(0, Math.Min(100, Math.Round(_hslColor.S * 100)));
        _boxes[6].Value = (decimal)Math.Max(0, Math.Min(100, Math.Round(_hslColor.L * 100)));
      }

      _updating = false;
    }

    #endregion
  }
}
