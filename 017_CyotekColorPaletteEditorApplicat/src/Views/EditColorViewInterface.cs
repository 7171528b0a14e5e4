/*
 * Shows the palette's selected color in a side-bar view and lets the user edit it through a name
 * box, a read-only hex field, a color wheel, a color editor, a screen picker and four command
 * buttons. Selection changes and palette edits at the selected index call ResetValue, which fills
 * the controls while IsUpdating is set so their change events do not write back. A user edit
 * restarts a timer. On its tick, or when the name box loses focus with an edit pending, WithColor
 * checks the selected index and FlushColor or FlushName replaces that palette entry.
 * OnReloadRequested moves the CollectionChanged subscription from the previous palette to the
 * current one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ColorPaletteEditor.ApplicationServices.Commands;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using GroupBox = Cyotek.Windows.Forms.GroupBox;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  public partial class EditColorViewInterface : PaletteEditorView
  {
    #region Fields

    /// <summary>
    /// Palette this view is subscribed to, kept so the handler can be removed from it when another
    /// palette is loaded.
    /// </summary>
    private ColorPalette _palette;

    #region Controls

    private ColorEditorManager _colorEditorManager;

    private Panel _pColorEditors;

    private PeColorEditor _pColorEditor;

    private PeColorWheel _pColorWheel;

    private ScreenColorPicker _pScreenColorPicker;

    private GroupBox _pName;

    private TextBox _tName;

    private Label _lName;

    private TextBox _tColor;

    private Label _lColor;

    private IContainer _components;

    private GroupBox _pColors;
    /// <summary>
    /// Both timers delay writes: each user change restarts one, and its Tick stores the pending
    /// value in the palette. The name timer waits 1000 ms, while the color timer keeps the Timer
    /// default interval.
    /// </summary>
    private Timer _tColorUpdateTimer;
    private Timer _tNameUpdateTimer;

    private CommandButton _bLighten;

    private CommandButton _bDesaturate;

    private CommandButton _bDarken;

    private CommandButton _bSaturate;

    #endregion

    #endregion

    #region Constructors

    public EditColorViewInterface()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override void ApplyLocalization()
    {
      base.ApplyLocalization();

      TranslationServices.T(this._lName, Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Name, 'n');
      TranslationServices.T(this._lColor, Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Color, 'i');
      TranslationServices.T(this._pName, Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Selected_color);
      TranslationServices.T(this._pColors, Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Editor);
      TranslationServices.T(this._pScreenColorPicker, Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_ApplyLocalization_Screen_color_picker);

      this._bLighten.SetToolTipText(TranslationProvider.Translate(ResourceStrings.LookupString(5704)));
      this._bDarken.SetToolTipText(TranslationProvider.Translate(ResourceStrings.LookupString(5825)));
      this._bSaturate.SetToolTipText(TranslationProvider.Translate(ResourceStrings.LookupString(5872)));
      this._bDesaturate.SetToolTipText(TranslationProvider.Translate(ResourceStrings.LookupString(5683)));

      // Order matters here: RepositionButtonTray reads the positions that ResetLayout has just
      // set.
      this.ResetLayout();
      this.RepositionButtonTray();
    }

    protected override void OnSettingsChanged()
    {
      base.OnSettingsChanged();

      // Showing or hiding alpha can change the editor's auto-size height, so the layout is
      // recomputed afterwards.
      this._pColorEditor.ShowAlphaChannel = Settings.EnableAlphaEditing;

      this.ResetLayout();
      this.RepositionButtonTray();
    }

    protected override void OnInitialize(IViewer view)
    {
      ICommandManager cm;

      base.OnInitialize(view);

      IPaletteEditorApplication application = this.Application;
      // Both events go to one handler, so a new color at the same index and a move to another
      // index both refresh the fields.
      application.SelectedColorChanged += this.ApplicationSelectedColorChanged;
      application.SelectedColorIndexChanged += this.ApplicationSelectedColorChanged;

      cm = ServiceManager.Current.CommandManager;

      this._bLighten.Attach(cm[typeof(LightenColorCommand)]);
      this._bDarken.Attach(cm[typeof(DarkenColorCommand)]);
      this._bSaturate.Attach(cm[typeof(SaturateColorCommand)]);
      this._bDesaturate.Attach(cm[typeof(DesaturateColorCommand)]);

      // Applies the current settings and layout at initialization, not only on a later settings
      // change.
      this.OnSettingsChanged();
    }

    protected override void OnReloadRequested()
    {
      ColorPalette oldPalette;
      ColorPalette newPalette;

      oldPalette = this._palette;
      if (oldPalette != null)
      {
        // Unhooking stops edits to the old palette from refreshing this view, and the old palette
        // no longer holds a delegate to it.
        oldPalette.Palette.CollectionChanged -= PaletteCollectionChanged;
      }

      newPalette = this.Palette;
      if (newPalette != null)
      {
        newPalette.Palette.CollectionChanged += PaletteCollectionChanged;
        // Refreshes the fields from the new palette at once. With a null palette the fields are
        // left as they were.
        ApplicationSelectedColorChanged(null, EventArgs.Empty);
      }

      this._palette = newPalette;

      base.OnReloadRequested();
    }

    /// <summary>
    /// Performs a layout of the button tray when the user resizes the control
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      this.RepositionButtonTray();
    }

    private void ApplicationSelectedColorChanged(object sender, EventArgs e)
    {
      // Stopping both timers discards any edit still pending for the old selection, so it is not
      // written to the newly selected entry.
      this._tNameUpdateTimer.Stop();
      this._tColorUpdateTimer.Stop();

      this.ResetValue();
    }

    private void ColorEditorManager_ColorChanged(object sender, EventArgs e)
    {
      // IsUpdating is true while ResetValue fills the controls, so changes made by code do not
      // start the timer. The name box handler below follows the same rule.
      if (!this.IsUpdating)
      {
        this._tColorUpdateTimer.Restart();
      }
    }

    private void RepositionButtonTray()
    {
      if (this._pColors != null)
      {
        SimpleLayoutEngine.AlignColumn(this._pColors);

        // The group ends 12 pixels below the screen picker, the last control in its column.
        this._pColors.Height = this._pScreenColorPicker.Bottom + 12;
      }
    }

    private void LeaveEditName(object sender, EventArgs e)
    {
      // Commits only when an edit is pending. Leaving the box without typing writes nothing.
      if (this._tNameUpdateTimer.Enabled)
      {
        this._tNameUpdateTimer.Stop();
        this.ApplyNameChanges(this._tNameUpdateTimer, EventArgs.Empty);
      }
    }

    private void EditNameTextChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating)
      {
        this._tNameUpdateTimer.Restart();
      }
    }

    private void PaletteCollectionChanged(object sender, CollectionChangedEventArgs<ColorEntry> e)
    {
      // Only a change at the selected index affects what is shown. Changes to other entries are
      // ignored.
      if (e.Index == this.Application.SelectedColorIndex)
      {
        this.ResetValue();
      }
    }

    private void ResetLayout()
    {
      int height;

      // Measures the editor with AutoSize on, then turns AutoSize off and keeps that height. The
      // button panel and the picker are then stacked 9 pixels apart below it. For example, Top 163
      // with a measured height of 214 gives Bottom 377, a panel Top of 386, and with the panel's
      // height of 27 a picker Top of 422.
      this._pColorEditor.AutoSize = true;
      this._pColorEditor.PerformLayout();

      height = this._pColorEditor.Height;

      this._pColorEditor.AutoSize = false;
      this._pColorEditor.Height = height;

      this._pColorEditors.Top = this._pColorEditor.Bottom + 9;
      this._pScreenColorPicker.Top = this._pColorEditors.Bottom + 9;
    }

    private void WithColor(Action<int> callback)
    {
      // The callback runs only when no update is in progress, a palette is loaded, and the
      // selected index is within 0 to Count - 1. An index outside that range shows a warning
      // instead.
      if (!this.IsUpdating && this.Palette != null)
      {
        int index;

        index = this.Application.SelectedColorIndex;

        if (index.Between(0, this.Palette.Count - 1))
        {
          callback(index);
        }
        else
        {
          MessageWindow.Show(TranslationProvider.Translate(Resources.Cyotek_ColorPaletteEditor_ApplicationServices_Views_EditColorViewInterface_WithColor_MessageWindow_Caption), MessageBoxIcon.Warning);
        }
      }
    }

    private void ApplyColorChanges(object sender, EventArgs e)
    {
      // Stopping the timer inside its own Tick makes each pending edit flush once.
      this._tColorUpdateTimer.Stop();

      this.WithColor(this.FlushColor);
    }

    private void ApplyNameChanges(object sender, EventArgs e)
    {
      this._tNameUpdateTimer.Stop();

      this.WithColor(this.FlushName);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this._components != null)
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this._components = new Container();
      this._pColorEditors = new Panel();
      this._bLighten = new CommandButton();
      this._bDesaturate = new CommandButton();
      this._bDarken = new CommandButton();
      this._bSaturate = new CommandButton();
      this._pScreenColorPicker = new ScreenColorPicker();
      this._pName = new GroupBox();
      this._lColor = new Label();
      this._lName = new Label();
      this._tColor = new TextBox();
      this._tName = new TextBox();
      this._pColors = new GroupBox();
      this._pColorWheel = new PeColorWheel();
      this._pColorEditor = new PeColorEditor();
      this._colorEditorManager = new ColorEditorManager();
      this._tNameUpdateTimer = new Timer(this._components);
      this._tColorUpdateTimer = new Timer(this._components);
      this._pColorEditors.SuspendLayout();
      this._pName.SuspendLayout();
      this._pColors.SuspendLayout();
      this.SuspendLayout();

      this._pColorEditors.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      this._pColorEditors.Controls.Add(this._bDesaturate);
      this._pColorEditors.Controls.Add(this._bSaturate);
      this._pColorEditors.Controls.Add(this._bDarken);
      this._pColorEditors.Controls.Add(this._bLighten);
      this._pColorEditors.Location = new Point(6, 383);
      this._pColorEditors.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pColorEditors_Name;
      this._pColorEditors.Size = new Size(243, 27);
      this._pColorEditors.TabIndex = 2;

      this._bLighten.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
      this._bLighten.Location = new Point(151, 0);
      this._bLighten.Margin = new Padding(0);
      this._bLighten.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__bLighten_Name;
      this._bLighten.ShowCommandText = false;
      this._bLighten.Size = new Size(23, 23);
      this._bLighten.TabIndex = 0;
      this._bLighten.UseVisualStyleBackColor = true;

      this._bDesaturate.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
      this._bDesaturate.Location = new Point(220, 0);
      this._bDesaturate.Margin = new Padding(0);
      this._bDesaturate.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__bDesaturate_Name;
      this._bDesaturate.ShowCommandText = false;
      this._bDesaturate.Size = new Size(23, 23);
      this._bDesaturate.TabIndex = 3;
      this._bDesaturate.UseVisualStyleBackColor = true;

      this._bDarken.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
      this._bDarken.Location = new Point(174, 0);
      this._bDarken.Margin = new Padding(0);
      this._bDarken.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__bDarken_Name;
      this._bDarken.ShowCommandText = false;
      this._bDarken.Size = new Size(23, 23);
      this._bDarken.TabIndex = 1;
      this._bDarken.UseVisualStyleBackColor = true;

      this._bSaturate.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
      this._bSaturate.Location = new Point(197, 0);
      this._bSaturate.Margin = new Padding(0);
      this._bSaturate.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__bSaturate_Name;
      this._bSaturate.ShowCommandText = false;
      this._bSaturate.Size = new Size(23, 23);
      this._bSaturate.TabIndex = 2;
      this._bSaturate.UseVisualStyleBackColor = true;

      this._pScreenColorPicker.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      this._pScreenColorPicker.Color = Color.Black;
      this._pScreenColorPicker.Location = new Point(6, 454);
      this._pScreenColorPicker.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pScreenColorPicker_Name;
      this._pScreenColorPicker.Size = new Size(246, 43);
      this._pScreenColorPicker.Text = "Pick a color from anywhere on your screen";
      this._pScreenColorPicker.Zoom = 6;

      this._pName.Controls.Add(this._lColor);
      this._pName.Controls.Add(this._lName);
      this._pName.Controls.Add(this._tName);
      this._pName.Controls.Add(this._tColor);
      this._pName.Dock = DockStyle.Top;
      this._pName.Location = new Point(0, 0);
      this._pName.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pName_Name;
      this._pName.Size = new Size(255, 79);
      this._pName.TabIndex = 0;
      this._pName.TabStop = false;
      this._pName.Text = "Selected color";

      this._lColor.AutoSize = true;
      this._lColor.Location = new Point(5, 48);
      this._lColor.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__lColor_Name;
      this._lColor.Size = new Size(36, 13);
      this._lColor.TabIndex = 2;
      this._lColor.Text = "Color:";

      this._lName.AutoSize = true;
      this._lName.Location = new Point(5, 22);
      this._lName.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__lName_Name;
      this._lName.Size = new Size(38, 13);
      this._lName.TabIndex = 0;
      this._lName.Text = "Name:";

      this._tColor.Location = new Point(61, 45);
      this._tColor.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__tColor_Name;
      this._tColor.ReadOnly = true;
      this._tColor.Size = new Size(70, 20);
      this._tColor.TabIndex = 3;

      this._tName.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      this._tName.Location = new Point(61, 19);
      this._tName.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__tName_Name;
      this._tName.Size = new Size(188, 20);
      this._tName.TabIndex = 1;
      this._tName.TextChanged += new EventHandler(EditNameTextChanged);
      this._tName.Leave += new EventHandler(LeaveEditName);

      this._pColors.Controls.Add(this._pColorWheel);
      this._pColors.Controls.Add(this._pColorEditor);
      this._pColors.Controls.Add(this._pColorEditors);
      this._pColors.Controls.Add(this._pScreenColorPicker);
      this._pColors.Dock = DockStyle.Top;
      this._pColors.Location = new Point(0, 79);
      this._pColors.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pColors_Name;
      this._pColors.Size = new Size(255, 503);
      this._pColors.TabIndex = 1;
      this._pColors.TabStop = false;
      this._pColors.Text = "Editor";

      this._pColorWheel.Alpha = 1;
      this._pColorWheel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      this._pColorWheel.Color = Color.FromArgb(0, 0, 0);
      this._pColorWheel.Location = new Point(3, 16);
      this._pColorWheel.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pColorWheel_Name;
      this._pColorWheel.ShowAngleArrow = true;
      this._pColorWheel.ShowCenterLines = true;
      this._pColorWheel.ShowSaturationRing = true;
      this._pColorWheel.Size = new Size(246, 147);
      this._pColorWheel.TabIndex = 0;
      this._pColorWheel.TabStop = false;

      this._pColorEditor.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
      this._pColorEditor.Color = Color.FromArgb(0, 0, 0);
      this._pColorEditor.Location = new Point(3, 163);
      this._pColorEditor.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface__pColorEditor_Name;
      this._pColorEditor.PreserveAlphaChannel = true;
      this._pColorEditor.ShowAlphaChannel = false;
      this._pColorEditor.Size = new Size(246, 214);
      this._pColorEditor.TabIndex = 1;

      this._colorEditorManager.ColorEditor = this._pColorEditor;
      this._colorEditorManager.ColorWheel = this._pColorWheel;
      this._colorEditorManager.ScreenColorPicker = this._pScreenColorPicker;
      this._colorEditorManager.ColorChanged += new EventHandler(this.ColorEditorManager_ColorChanged);

      this._tNameUpdateTimer.Interval = 1000;
      this._tNameUpdateTimer.Tick += new EventHandler(this.ApplyNameChanges);

      this._tColorUpdateTimer.Tick += new EventHandler(this.ApplyColorChanges);

      this.AutoScaleDimensions = new SizeF(6, 13);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this._pColors);
      this.Controls.Add(this._pName);
      this.Name = Resources.Cyotek_ColorPaletteEditor_ApplicationServices_SideBarViewInterface_Name;
      this.Size = new Size(255, 602);

      this._pColorEditors.ResumeLayout(false);
      this._pName.ResumeLayout(false);
      this._pName.PerformLayout();
      this._pColors.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    #region Update

    /// <summary>
    /// Shows the selected swatch in the fields without writing it back to the palette.
    /// </summary>
    private void ResetValue()
    {
      ColorEntry color;
      int index;
      bool updating;

      // With no application, no palette, or an index out of range, color is null and both text
      // fields are cleared to empty.
      index = this.Application?.SelectedColorIndex ?? -1;
      color = this.Palette != null && index.Between(0, this.Palette.Count - 1) ? this.Palette[index] : null;
      // The previous flag is saved and restored in finally, so a nested call does not clear an
      // outer update early, and an exception from a control still restores it.
      updating = this.IsUpdating;

      try
      {
        this.IsUpdating = true;
        this._tName.Text = color?.Name ?? string.Empty;
        this._tColor.Text = color != null ? color.ToString("#{hexrgb}") : string.Empty;
        this._colorEditorManager.Update(color);
      }
      finally
      {
        this.IsUpdating = updating;
      }
    }

    private void FlushColor(int index)
    {
      // Only the color changes: the entry's existing name is carried into the new Rgba8Color,
      // which replaces the entry through the indexer.
      this.Palette[index] = new Rgba8Color(this.Palette[index].Name, this._colorEditorManager.Color);
    }

    private void FlushName(int index)
    {
      ColorPalette palette;
      ColorEntry clone;

      palette = this.Palette;
      // Editing a clone leaves the stored entry untouched until the edited copy replaces it
      // through the indexer.
      clone = palette[index].Clone();
      clone.Name = this._tName.Text;

      palette[index] = clone;
    }

    #endregion

    #endregion
  }
}
