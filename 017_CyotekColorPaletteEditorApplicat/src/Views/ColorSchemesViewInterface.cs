/*
 * Shows a color wheel with a text editor above a stack of panels, each holding a palette derived
 * from the wheel's color by its own scheme function. Wheel changes restart a timer, and when it
 * ticks every panel's palette is regenerated. The panel the user last entered or clicked is
 * highlighted, and its palette is drawn on the wheel. A grid context menu can load a grid's
 * selected color back into the wheel. The panels and their functions are only created in
 * OnInitialize, so refreshes rely on it having run first.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using HslColor = Cyotek.Windows.Forms.HslColor;
using GroupBox = Cyotek.Windows.Forms.GroupBox;

#endregion Usings

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views;

public class ColorSchemesViewInterface : PaletteEditorView, IActionProcessor
{

  #region Instance Fields

  private ColorEntryContextMenu _contextMenu;

  private bool _contextMenuPopulated;

  /// <summary>
  /// Pairs each scheme panel with the function that builds its palette from an HSL color; filled by
  /// CreateDisplays and walked on every refresh.
  /// </summary>
  private Dictionary<PaletteEditorPanel, Func<HslColor, HslPalette>> _functions;

  /// <summary>
  /// Null until the user enters or clicks a panel, and while null the wheel shows no scheme.
  /// </summary>
  private PaletteEditorPanel _selectedDisplay;

  private IContainer _components;

  private GroupBox _displayGroupBox;

  private SchemeColorWheel _colorWheel;

  private ColorEditorManager _colorWheelManager;

  private ColorEditor _colorWheelText;

  /// <summary>
  /// No interval is set, so it runs at the Windows Forms default.
  /// </summary>
  private Timer _updateTimer;

  #endregion Instance Fields


  #region Constructors

  public ColorSchemesViewInterface()
  {
    InitializeComponent();
  }

  #endregion Constructors

  #region Methods

  /// <summary>
  /// Refresh re-syncs the wheel to the application's selected color; every other action returns
  /// false, meaning not handled.
  /// </summary>
  public bool Execute(ApplicationAction action)
  {
    bool result;

    switch (action)
    {
      case ApplicationAction.Refresh:
        _colorWheelManager.Update(Application.SelectedColor);
        result = true; ;
        break;

      default:
        result = false;
        break;
    }

    return result;
  }

  protected override void OnFontChanged(EventArgs e)
  {
    base.OnFontChanged(e);

    UpdateFonts();
  }

  protected override void OnInitialize(IViewer view)
  {
    base.OnInitialize(view);

    CreateContextMenu();
    CreateDisplays();

    TranslationServices.T(_displayGroupBox, ResourceStrings.LookupString(4266));

    UpdateFonts();
  }

  protected override void RefreshContents()
  {
    base.RefreshContents();

    UpdateContentDisplay();
  }

  /// <summary>
  /// Items are added only on the first opening; inserting both at index 0 leaves the picker item
  /// first, followed by the separator.
  /// </summary>
  private void ContextMenu_Opening(object sender, CancelEventArgs e)
  {
    if (!_contextMenuPopulated)
    {
      _contextMenu.Items.Insert(0, new ToolStripSeparator());
      _contextMenu.Items.Insert(0, new ToolStripMenuItem(@"Color picker", null, GetCustomColor));
      _contextMenuPopulated = true;
    }

    // Assumes a panel has already been selected.
    _contextMenu.SelectedColor = _selectedDisplay.ColorGrid.SelectedColor;
  }

  private void ColorWheel_ColorChanged(object sender, EventArgs e)
  {
    // Restarting instead of refreshing collapses a burst of wheel changes, such as a drag, into
    // one recompute after the changes stop.
    _updateTimer.Restart();
  }

  private void CreateContextMenu()
  {
    _contextMenu = new ColorEntryContextMenu { PaletteApplication = Application };
    _contextMenu.Opening += ContextMenu_Opening;
  }

  private void CreateDisplay(string text, Func<HslColor, HslPalette> func)
  {
    PaletteEditorPanel newGroupBox = new()
    {
      Dock = DockStyle.Top, Text = text, TabStop = false, TabIndex = Controls.Count, GridContextMenu = _contextMenu
    };

    _functions.Add(newGroupBox, func);
    newGroupBox.Enter += Display_Enter;
    // Click shares the Enter handler, so a click also selects the panel.
    newGroupBox.Click += Display_Enter;

    Controls.Add(newGroupBox);
  }

  private void CreateDisplays()
  {
    _functions = new Dictionary<PaletteEditorPanel, Func<HslColor, HslPalette>>();

    CreateDisplay(ResourceStrings.LookupString(4431), HslColorExtensions.CreateToneScheme);
    CreateDisplay(ResourceStrings.LookupString(5763), HslColorExtensions.CreateShadeScheme);
    CreateDisplay(ResourceStrings.LookupString(4403), HslColorExtensions.CreateTintScheme);
    CreateDisplay(@"Tetradic", HslColorExtensions.CreateTetradicScheme);
    CreateDisplay(ResourceStrings.LookupString(4390), HslColorExtensions.CreateMonochromaticScheme);
    CreateDisplay(ResourceStrings.LookupString(5980), HslColorExtensions.CreateDoubleSplitScheme);
    CreateDisplay(@"Split complement", HslColorExtensions.CreateSplitComplementaryScheme);
    CreateDisplay(@"Triadic", HslColorExtensions.CreateTriadicScheme);
    CreateDisplay(@"Analogous", HslColorExtensions.CreateAnalogousScheme);
    CreateDisplay(@"Complementary", HslColorExtensions.CreateComplementaryScheme);
    CreateDisplay(ResourceStrings.LookupString(5787), HslColorExtensions.CreateColorWheelScheme);
    // Controls at the back of the z-order dock first, so this keeps the wheel box above the scheme
    // panels.
    _displayGroupBox.SendToBack();
  }

  private void Display_Enter(object sender, EventArgs e)
  {
    // Restores the previous panel to the view's own back color before highlighting the new one.
    Color oldColor = BackColor;

    if (_selectedDisplay != null)
    {
      _selectedDisplay.BackColor = oldColor;
    }

    _selectedDisplay = (PaletteEditorPanel)sender;
    _selectedDisplay.BackColor = SystemColors.ControlLight;
    UpdateContentDisplay();
  }

  private void GetCustomColor(object sender, EventArgs e)
  {
    // Copies the color under the menu's grid into the wheel.
    _colorWheelManager.Color = _selectedDisplay.ColorGrid.SelectedColor.ToColor();
  }

  private void InitializeComponent()
  {
    _components = new Container();
    _displayGroupBox = new GroupBox();
    _colorWheelText = new ColorEditor();
    _colorWheel = new SchemeColorWheel();
    _colorWheelManager = new ColorEditorManager();
    _updateTimer = new Timer(_components);
    _displayGroupBox.SuspendLayout();
    SuspendLayout();
    // 
    // _displayGroupBox
    // 
    _displayGroupBox.Controls.Add(_colorWheelText);
    _displayGroupBox.Controls.Add(_colorWheel);
    _displayGroupBox.Dock = DockStyle.Top;
    _displayGroupBox.Location = new Point(0, 0);
    _displayGroupBox.Name = @"_displayGroupBox";
    _displayGroupBox.Size = new Size(319, 129);
    _displayGroupBox.TabIndex = 0;
    _displayGroupBox.TabStop = false;
    _displayGroupBox.Text = @"Color wheel";
    // 
    // _colorWheelText
    // 
    _colorWheelText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
    _colorWheelText.Color = Color.FromArgb(0, 0, 0);
    _colorWheelText.Location = new Point(114, 19);
    _colorWheelText.Name = @"_colorWheelText";
    _colorWheelText.Orientation = Orientation.Horizontal;
    _colorWheelText.ShowAlphaChannel = false;
    _colorWheelText.ShowColorSpaceLabels = false;
    _colorWheelText.Size = new Size(199, 102);
    _colorWheelText.TabIndex = 1;
    // 
    // _colorWheel
    // 
    _colorWheel.Alpha = 1;
    _colorWheel.Color = Color.FromArgb(0, 0, 0);
    _colorWheel.Location = new Point(6, 19);
    _colorWheel.Name = @"_colorWheel";
    _colorWheel.ShowAngleArrow = true;
    _colorWheel.Size = new Size(102, 102);
    _colorWheel.ShowCenterLines = true;
    _colorWheel.ShowSaturationRing = true;
    _colorWheel.TabIndex = 0;
    _colorWheel.TabStop = false;
    // 
    // _colorWheelManager
    // 
    _colorWheelManager.ColorEditor = _colorWheelText;
    _colorWheelManager.ColorWheel = _colorWheel;
    _colorWheelManager.ColorChanged += ColorWheel_ColorChanged;
    // 
    // _updateTimer
    // 
    _updateTimer.Tick += Timer_Tick;
    // 
    // ColorSchemesViewInterface
    // 
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    Controls.Add(_displayGroupBox);
    Name = @"ColorSchemesViewInterface";
    Size = new Size(319, 593);
    _displayGroupBox.ResumeLayout(false);
    ResumeLayout(false);
  }

  private void Timer_Tick(object sender, EventArgs e)
  {
    // Stopping makes each restart produce exactly one tick.
    _updateTimer.Stop();
    UpdateContentDisplay();
  }

  private void UpdateContentDisplay()
  {
    UpdateColorSchemeCollections();

    _colorWheel.Scheme = _selectedDisplay != null ? _selectedDisplay.Selection : null;
  }

  private void UpdateFonts()
  {
    // Uses a fixed 7-point size in the view's font family, reapplied whenever the font changes.
    _colorWheelText.Font = FontFactory.Create(Font.FontFamily, 7F);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && _components != null)
    {
      _components.Dispose();
    }

    base.Dispose(disposing);
  }

  private void UpdateColorSchemeCollections()
  {
    // Converts the wheel color once, then replaces the palette of every panel, selected or not.
    HslColor hsl = new(_colorWheelManager.Color);

    foreach (KeyValuePair<PaletteEditorPanel, Func<HslColor, HslPalette>> kvp in _functions)
    {
      kvp.Key.Selection = kvp.Value(hsl);
    }
  }

  #endregion Methods
}
