/*
 * A panel that can draw a 3D border in colors taken from the active theme. The constructor seeds
 * the four border colors from system colors. Initialize replaces the light and dark colors with
 * the theme's tool strip grip colors, or resets all four to system colors when the theme has no
 * color table. OnPaint draws the border with these colors unless BorderStyle is None.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  #region Classes

  public class ThemedPanel : Panel
  {
    #region Constants

    /// <summary>
    /// Key into the control's shared Events list, so no field per instance is needed for the
    /// handler.
    /// </summary>
    private static readonly object _eventBorderStyleChanged = new object();

    #endregion

    #region Fields

    private Color _colorControlDark;

    private Color _colorControlDarkDark;

    private Color _colorControlLight;

    private Color _colorControlLightLight;

    private BoxStyle3D _borderStyle;

    #endregion

    #region Constructors

    public ThemedPanel()
    {
      // initialize properties to cope with designer
      this.InitializeColors();
    }

    #endregion

    #region Public Events

    [Category("Property Changed")]
    public event EventHandler BorderStyleChanged
    {
      add { this.Events.AddHandler(_eventBorderStyleChanged, value); }
      remove { this.Events.RemoveHandler(_eventBorderStyleChanged, value); }
    }

    #endregion

    #region Public Properties

    [Category("Appearance")]
    [DefaultValue(BoxStyle3D.None)]
    public BoxStyle3D BorderStyle
    {
      get { return _borderStyle; }
      set
      {
        // Assigning the current value does nothing. A change invalidates the control so the next
        // paint uses the new style, then raises BorderStyleChanged.
        if (this.BorderStyle != value)
        {
          this.Invalidate();
          _borderStyle = value;
          this.OnBorderStyleChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Public Methods

    public void Initialize(IApplication application)
    {
      WindowsFormsApplicationSettings settings;

      settings = application.Settings as WindowsFormsApplicationSettings;
      // When the settings are not WindowsFormsApplicationSettings or there is no active theme, the
      // current colors are kept.
      if (settings != null)
      {
        ITheme theme;

        theme = settings.ActiveTheme;
        if (theme != null)
        {
          ProfessionalColorTable table;

          table = theme.ToolStripColorTable;

          if (table != null)
          {
            _colorControlDark = table.GripDark;
            _colorControlLight = table.GripLight;
          }
          else
          {
            this.InitializeColors();
          }
        }
      }
    }

    #endregion

    #region Protected Methods

    protected virtual void OnBorderStyleChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventBorderStyleChanged];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      if (this.BorderStyle != BoxStyle3D.None)
      {
        // The border is drawn over the client rectangle after the base painting, so it sits on top
        // of the background.
        ShapePaint.Draw3DBox(e.Graphics, this.ClientRectangle, this.BorderStyle, _colorControlLight, _colorControlDark, _colorControlLightLight, _colorControlDarkDark);
      }
    }

    #endregion

    #region Private Methods

    private void InitializeColors()
    {
      _colorControlLight = SystemColors.ControlLight;
      _colorControlDark = SystemColors.ControlDark;
      _colorControlDarkDark = SystemColors.ControlDarkDark;
      _colorControlLightLight = SystemColors.ControlLightLight;
    }
    #endregion
  }

  #endregion
}
