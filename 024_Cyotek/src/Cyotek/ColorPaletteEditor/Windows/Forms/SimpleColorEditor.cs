/*
 * Hosts a color wheel beside a color editor and hands both to a ColorEditorManager, which holds
 * the current color for this control. The Color and HslColor properties and Update all delegate to
 * that manager, and the manager's ColorChanged event is raised again as this control's own
 * ColorChanged. Dropping a ColorEntry sets the color, and OnResize splits the client area between
 * the two child controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  [DefaultProperty(nameof(Color))]
  [DefaultEvent(nameof(ColorChanged))]
  public class SimpleColorEditor : UserControl
  {
    #region Static Fields

    /// <summary>
    /// Key for the ColorChanged handler in the inherited Events list; only the reference identity
    /// of this object matters.
    /// </summary>
    private static readonly object _colorChangedKey = new object();

    #endregion

    #region Fields

    private IContainer components;

    private PeColorEditor _colorEditor;

    private PeColorWheel _colorWheel;

    private ColorEditorManager _editorManager;

    #endregion

    #region Constructors

    public SimpleColorEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Instance Properties

    [Category("Property Changed")]
    public event EventHandler ColorChanged
    {
      add => this.Events.AddHandler(SimpleColorEditor._colorChangedKey, value);
      remove => this.Events.RemoveHandler(SimpleColorEditor._colorChangedKey, value);
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Empty")]
    public Color Color
    {
      get => _editorManager.Color;
      set => _editorManager.Color = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Cyotek.Windows.Forms.HslColor HslColor
    {
      get => _editorManager.HslColor;
      set => _editorManager.HslColor = value;
    }

    #endregion

    #region Instance Methods

    public void Update(ColorEntry color)
    {
      _editorManager.Update(color);
    }

    protected virtual void OnColorChanged(EventArgs e)
    {
      // The lookup yields null when nobody has subscribed, so the pattern match skips the call.
      if (this.Events[SimpleColorEditor._colorChangedKey] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    /// <inheritdoc />
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      // Only ColorEntry payloads are used, and setting Color goes through the manager like any
      // other change.
      if (drgevent.Data.GetDataPresent<ColorEntry>())
      {
        this.Color = drgevent.Data.GetData<ColorEntry>().ToColor();
      }

      base.OnDragDrop(drgevent);
    }

    /// <inheritdoc />
    protected override void OnDragOver(DragEventArgs drgevent)
    {
      if (drgevent.Data.GetDataPresent<ColorEntry>())
      {
        drgevent.Effect = DragDropEffects.Copy;
      }

      base.OnDragOver(drgevent);
    }

    /// <inheritdoc />
    protected override void OnResize(EventArgs e)
    {
      Size size;

      base.OnResize(e);

      size = this.ClientSize;

      // The wheel is a square as tall as the client area, and the editor takes the rest after a
      // 6-pixel gap. At the designed 364 by 113, the wheel gets 113 by 113 and the editor starts
      // at x 119 with width 245.
      _colorWheel.SetBounds(0, 0, size.Height, size.Height);

      _colorEditor.SetBounds(size.Height + 6, 0, size.Width - (size.Height + 6), size.Height);
    }

    /// <summary>
    /// Raises the manager's event again with this control as the sender.
    /// </summary>
    private void EditorManager_ColorChanged(object sender, EventArgs e)
    {
      this.OnColorChanged(e);
    }

    #endregion

    #region IDisposable Members

    /// <inheritdoc />
    protected override void Dispose(Boolean disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code

    private void InitializeComponent()
    {
      _colorEditor = new PeColorEditor();
      _colorWheel = new PeColorWheel();
      _editorManager = new ColorEditorManager();

      this.SuspendLayout();
      // 
      // _colorEditor
      // 
      _colorEditor.Color = Color.FromArgb(0, 0, 0);
      _colorEditor.Location = new Point(108, 0);
      _colorEditor.Name = "ce";
      _colorEditor.Orientation = System.Windows.Forms.Orientation.Horizontal;
      _colorEditor.ShowAlphaChannel = false;
      _colorEditor.ShowColorSpaceLabels = false;
      _colorEditor.Size = new Size(238, 102);
      _colorEditor.TabIndex = 1;
      // 
      // _colorWheel
      // 
      _colorWheel.Alpha = 1.0;
      _colorWheel.Color = Color.FromArgb(0, 0, 0);
      _colorWheel.Location = new Point(0, 0);
      _colorWheel.Name = "wh";
      _colorWheel.ShowAngleArrow = true;
      _colorWheel.ShowCenterLines = true;
      _colorWheel.ShowSaturationRing = true;
      _colorWheel.Size = new Size(102, 102);
      _colorWheel.TabIndex = 0;
      _colorWheel.TabStop = false;
      // 
      // _editorManager
      // 
      _editorManager.Color = Color.Empty;
      _editorManager.ColorEditor = _colorEditor;
      _editorManager.ColorWheel = _colorWheel;
      _editorManager.ColorChanged += this.EditorManager_ColorChanged;
      // 
      // SimpleColorEditor
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(_colorEditor);
      this.Controls.Add(_colorWheel);
      this.Name = "ce";
      this.Size = new Size(364, 113);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
