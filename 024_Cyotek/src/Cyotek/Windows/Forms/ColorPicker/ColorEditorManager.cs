/*
 * Holds one HslColor and mirrors it to whichever of a ColorEditor, a ColorWheel and a
 * ScreenColorPicker are attached. Each control's ColorChanged goes to ControlColorChangedHandler,
 * which reads the new colour from the sender and passes it to SetColor. The HslColor and Color
 * setters also use SetColor, with no source. SetColor pushes the colour to every attached control
 * except the source and then raises ColorChanged. _updating is set during the push so the handler
 * ignores the ColorChanged events those setters raise.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Keeps a colour editor, a colour wheel and a screen colour picker showing the same colour;
  /// a change in any of them is passed to the others and raises <see cref="ColorChanged"/>.
  /// </summary>
  [DefaultEvent(nameof(ColorChanged))]
  public class ColorEditorManager : Component
  {
    #region Fields

    private ColorEditor _colorEditor;

    private ColorWheel _colorWheel;

    private HslColor _hslColor;

    private ScreenColorPicker _screenColorPicker;

    private bool _updating;

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler ColorChanged;

    #endregion

    #region Properties

    [Category("Appearance")]
    public Color Color
    {
      get { return _hslColor.ToRgbColor(); }
      set { this.HslColor = new HslColor(value); }
    }

    [Category("Behavior")]
    [DefaultValue(null)]
    public ColorEditor ColorEditor
    {
      get { return _colorEditor; }
      set
      {
        // The old control is unhooked before the new one is hooked, so replacing a control leaves
        // a single subscription. Attaching a control does not push the current colour to it.
        if (_colorEditor != null)
        {
          _colorEditor.ColorChanged -= this.ControlColorChangedHandler;
        }

        _colorEditor = value;

        if (value != null)
        {
          value.ColorChanged += this.ControlColorChangedHandler;
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(null)]
    public ColorWheel ColorWheel
    {
      get { return _colorWheel; }
      set
      {
        if (_colorWheel != null)
        {
          _colorWheel.ColorChanged -= this.ControlColorChangedHandler;
        }

        _colorWheel = value;

        if (value != null)
        {
          value.ColorChanged += this.ControlColorChangedHandler;
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HslColor HslColor
    {
      get { return _hslColor; }
      set { this.SetColor(value, null); }
    }

    [Category("Behavior")]
    [DefaultValue(null)]
    public ScreenColorPicker ScreenColorPicker
    {
      get { return _screenColorPicker; }
      set
      {
        if (_screenColorPicker != null)
        {
          _screenColorPicker.ColorChanged -= this.ControlColorChangedHandler;
        }

        _screenColorPicker = value;

        if (value != null)
        {
          value.ColorChanged += this.ControlColorChangedHandler;
        }
      }
    }

    #endregion

    #region Methods

    protected virtual void OnColorChanged(EventArgs e)
    {
      this.ColorChanged?.Invoke(this, e);
    }

    private void ControlColorChangedHandler(object sender, EventArgs e)
    {
      if (!_updating)
      {
        // Any sender that is neither the editor nor the wheel is read as the screen picker.
        this.SetColor(sender == _colorEditor ? _colorEditor.HslColor : sender == _colorWheel ? _colorWheel.HslColor : new HslColor(_screenColorPicker.Color), sender);
      }
    }

    private void SetColor(HslColor color, object source)
    {
      _updating = true;
      _hslColor = color;

      try
      {
        // The source is skipped so that the control being edited is not reset by its own change.
        if (_colorEditor != null && source != _colorEditor)
        {
          _colorEditor.HslColor = color;
        }

        if (_colorWheel != null && source != _colorWheel)
        {
          _colorWheel.HslColor = color;
        }

        if (_screenColorPicker != null && source != _screenColorPicker)
        {
          _screenColorPicker.Color = color.ToRgbColor();
        }
      }
      finally
      {
        // Reset in finally so that a throwing setter does not leave later changes ignored.
        // ColorChanged is raised only after every push has returned.
        _updating = false;
      }

      this.OnColorChanged(EventArgs.Empty);
    }

    #endregion
  }
}
