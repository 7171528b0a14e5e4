/*
 * A link label that can keep its height fitted to its text. When FitToWidth is on, every change to
 * auto-size, font, padding, size or text triggers FitToContents, which measures the preferred
 * height for the current width and assigns it, and each of these handlers then repaints. The
 * constructor's defaults are echoed by DefaultValue attributes on redeclared properties, so the
 * designer sees them as unchanged values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Design;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// An extended <see cref="LinkLabel"/>, which can adjust its height to fit its contents.
  /// </summary>
  [Designer(typeof(LinkLabelExDesigner))]
  public class LinkLabelEx : LinkLabel
  {
    #region Fields

    private bool _fitToWidth;

    #endregion

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkLabelEx"/> class.
    /// </summary>
    public LinkLabelEx()
    {
      // These three values must stay in step with the DefaultValue attributes below, or the
      // designer will treat the defaults as changed values.
      this.TextAlign = ContentAlignment.MiddleCenter;
      this.LinkColor = SystemColors.HotTrack;
      this.LinkBehavior = LinkBehavior.HoverUnderline;
    }

    #endregion

    #region Public Properties

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool FitToWidth
    {
      get { return _fitToWidth; }
      set
      {
        // Only a change does anything, and only switching on refits at once; switching off leaves
        // the current height as it is.
        if (_fitToWidth != value)
        {
          _fitToWidth = value;
          if (_fitToWidth)
          {
            this.FitToContents();
          }
        }
      }
    }

    /// <inheritdoc />
    [DefaultValue(typeof(LinkBehavior), "HoverUnderline")]
    public new LinkBehavior LinkBehavior
    {
      get { return base.LinkBehavior; }
      set { base.LinkBehavior = value; }
    }

    /// <inheritdoc />
    [DefaultValue(typeof(Color), "HotTrack")]
    public new Color LinkColor
    {
      get { return base.LinkColor; }
      set { base.LinkColor = value; }
    }

    /// <inheritdoc />
    [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
    public override ContentAlignment TextAlign
    {
      get { return base.TextAlign; }
      set { base.TextAlign = value; }
    }

    #endregion Public Properties

    #region Protected Methods

    /// <summary>
    /// Keeps Width and changes Height only.
    /// </summary>
    protected virtual void FitToContents()
    {
      Size size;

      // The current width is the limit the text is measured against; the 0 height sets no limit on
      // height.
      size = this.GetPreferredSize(new Size(this.Width, 0));

      // Assigning Height raises OnResize, which calls this method again with the same width.
      this.Height = size.Height;
    }

    /// <inheritdoc/>
    protected override void OnAutoSizeChanged(EventArgs e)
    {
      base.OnAutoSizeChanged(e);
      if (_fitToWidth)
      {
        this.FitToContents();
      }

      this.Invalidate();
    }

    /// <inheritdoc/>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      if (_fitToWidth)
      {
        this.FitToContents();
      }

      this.Invalidate();
    }

    /// <inheritdoc/>
    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);

      if (_fitToWidth)
      {
        this.FitToContents();
      }

      this.Invalidate();
    }

    /// <inheritdoc/>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      if (_fitToWidth)
      {
        this.FitToContents();
      }

      this.Invalidate();
    }

    /// <inheritdoc/>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if (_fitToWidth)
      {
        this.FitToContents();
      }

      this.Invalidate();
    }

    #endregion
  }
}
