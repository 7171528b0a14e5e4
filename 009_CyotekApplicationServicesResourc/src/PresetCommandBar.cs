/*
 * A Windows Forms control that lays out a label, a preset drop-down and three buttons (reset,
 * save, manage) in one row and turns user actions into events, leaving the settings work to its
 * host. The host supplies a PresetManager, either directly or lazily by handling
 * RequestPresetManager, which fires when selection, focus, save or manage finds none set.
 * Assigning a manager fills the list from its presets. Picking an entry raises LoadPreset with the
 * matching preset, save prompts for a name and stores Token through the manager before raising
 * SavePreset, and reset raises ResetToDefault and clears the selection.
 */
namespace Cyotek.ApplicationServices.ResourceManager
{
  #region Using Directives

  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Cyotek.Windows.Forms;
  using ComboBox = System.Windows.Forms.ComboBox;

  #endregion

  /// <summary>
  /// User interface for managing presets with a <see cref="PresetManager"/>.
  /// </summary>
  /// <seealso cref="System.Windows.Forms.Control" />
  [DefaultEvent(nameof(RequestPresetManager))]
  public class PresetCommandBar : Control
  {
    #region Constants

    /// <summary>
    /// Gap in pixels between the label and the combo box in both layouts.
    /// </summary>
    private const int LabelSpacing = 3;

    /// <summary>
    /// Fixed combo box width, used only by the centered layout; the stretched layout computes its
    /// own width.
    /// </summary>
    private const int ComboBoxWidth = 200;

    /// <summary>
    /// Gap between the combo box and the reset button, and between the reset and save buttons.
    /// </summary>
    private const int GroupSpacing = 6;

    private const int ButtonSpacing = 3;

    #endregion

    #region Fields

    /// <summary>
    /// Keys into the inherited Events list, compared by reference, so one static object per event
    /// is shared by every instance.
    /// </summary>
    private static readonly object EventLoadPreset;

    private static readonly object EventRequestPresetManager;

    private static readonly object EventResetToDefault;

    private static readonly object EventSavePreset;
    private static readonly object EventPresetManagerChanged;
    private static readonly object EventTokenChanged;

    /// <summary>
    /// Source of the listed names and target of saves; null until assigned or supplied by a
    /// RequestPresetManager handler.
    /// </summary>
    private PresetManager _presetManager;

    private Cyotek.Windows.Forms.ImageComboBox _presetsComboBox;

    private Control _resetButton;

    private Control _savePresetButton;
    private Control _settingsButton;

    private Label _toolStripLabel;

    private bool _spring;

    /// <summary>
    /// Value handed to PresetManager.SavePreset as the thing being saved; no save is attempted
    /// while it is null.
    /// </summary>
    private object _token;

    private ToolTip _tooltip;

    private bool _autoSelect;
    #endregion

    #region Constructors

    static PresetCommandBar()
    {
      EventRequestPresetManager = new object();
      EventSavePreset = new object();
      EventPresetManagerChanged = new object();
      EventLoadPreset = new object();
      EventResetToDefault = new object();
      EventTokenChanged = new object();
    }

    public PresetCommandBar()
    {
      // The bar itself is not a selection target; its child controls still are.
      this.SetStyle(ControlStyles.Selectable, false);

      this.InitializeComponent();
      // Set after InitializeComponent, so the resize-driven layout runs with all children already
      // created.
      this.Size = new Size(300, 25);

      // Written to the fields directly, bypassing the setters, so no extra layout pass runs for
      // them.
      this._autoSelect = true;
      this._spring = true;
    }

    #endregion

    #region Events

    /// <summary>
    /// Raised from the combo box's selection handler with the preset found by the selected entry's
    /// key; not raised when the selection is cleared.
    /// </summary>
    [Category("Action")]
    public event EventHandler<LoadPresetEventArgs> LoadPreset
    {
      add { this.Events.AddHandler(EventLoadPreset, value); }
      remove { this.Events.RemoveHandler(EventLoadPreset, value); }
    }

    [Category("Property Changed")]
    public event EventHandler PresetManagerChanged
    {
      add { this.Events.AddHandler(EventPresetManagerChanged, value); }
      remove { this.Events.RemoveHandler(EventPresetManagerChanged, value); }
    }

    /// <summary>
    /// Raised by CheckPresetManager while PresetManager is null; a handler can assign PresetManager
    /// in response.
    /// </summary>
    [Category("Data")]
    public event EventHandler RequestPresetManager
    {
      add { this.Events.AddHandler(EventRequestPresetManager, value); }
      remove { this.Events.RemoveHandler(EventRequestPresetManager, value); }
    }

    [Category("Action")]
    public event EventHandler ResetToDefault
    {
      add { this.Events.AddHandler(EventResetToDefault, value); }
      remove { this.Events.RemoveHandler(EventResetToDefault, value); }
    }

    /// <summary>
    /// Raised after every save-button click, whether or not the user saved; handlers read Cancel
    /// and PresetName to tell which.
    /// </summary>
    [Category("Data")]
    public event EventHandler<SavePresetEventArgs> SavePreset
    {
      add { this.Events.AddHandler(EventSavePreset, value); }
      remove { this.Events.RemoveHandler(EventSavePreset, value); }
    }

    [Category("Property Changed")]
    public event EventHandler TokenChanged
    {
      add { this.Events.AddHandler(EventTokenChanged, value); }
      remove { this.Events.RemoveHandler(EventTokenChanged, value); }
    }

    #endregion

    #region Properties

    /// <summary>
    /// When true, a refresh that leaves nothing selected falls back to the manager's last-used
    /// preset, then its default one.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(true)]
    public bool AutoSelect
    {
      get { return _autoSelect; }
      set { _autoSelect = value; }
    }


    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PresetManager PresetManager
    {
      get { return _presetManager; }
      set
      {
        // Reference comparison: reassigning the same manager neither refreshes the list nor raises
        // PresetManagerChanged.
        if (_presetManager != value)
        {
          _presetManager = value;
          this.OnPresetManagerChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// True keeps the combo box stretched between the label and the right-aligned buttons at any
    /// width; false centers a fixed-width row once the client is at least 360 pixels wide.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(true)]
    public bool Spring
    {
      get { return _spring; }
      set
      {
        if (_spring != value)
        {
          _spring = value;
          this.LayoutAll();
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object Token
    {
      get { return _token; }
      set
      {
        // Reference comparison on object: a boxed value assigned again, even if equal, is a new
        // box and still raises TokenChanged.
        if (_token != value)
        {
          _token = value;
          this.OnTokenChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Selects the entry whose key equals name and returns whether one was found; when none matches
    /// the current selection is left as is. A selection change goes through the combo box's
    /// SelectedIndexChanged handler and can raise LoadPreset.
    /// </summary>
    public bool SelectPreset(string name)
    {
      ImageComboItem comboItem;

      this.CheckPresetManager();

      comboItem = _presetsComboBox.FindItemByKey(name);

      if (comboItem != null)
      {
        _presetsComboBox.SelectedItem = comboItem;
      }

      return comboItem != null;
    }

    /// <summary>
    /// Overridable factory; AddButton adds the result to Controls and gives it a tooltip, and
    /// InitializeComponent wires its Click.
    /// </summary>
    protected virtual Control CreateButton(Image image)
    {
      return new Button
      {
        UseVisualStyleBackColor = true,
        Image = image,
        ImageAlign = ContentAlignment.MiddleCenter
      };
    }

    /// <summary>
    /// Overrides must still return an ImageComboBox or a subclass, because AddComboBox casts the
    /// result and would throw InvalidCastException otherwise.
    /// </summary>
    protected virtual ComboBox CreateComboBox()
    {
      return new Cyotek.Windows.Forms.ImageComboBox
      {
        DropDownStyle = ComboBoxStyle.DropDownList
      };
    }

    protected virtual Label CreateLabel(string text)
    {
      return new Label { Text = text, AutoSize = true, Padding = Padding.Empty };
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      // Children are removed from Controls before being disposed, and the button click handlers
      // are detached.
      if (disposing)
      {
        this.Controls.Remove(_resetButton);
        this.Controls.Remove(_savePresetButton);
        this.Controls.Remove(_settingsButton);
        this.Controls.Remove(_presetsComboBox);
        this.Controls.Remove(_toolStripLabel);

        _resetButton.Click -= this.ResetPresetButtonClick;
        _settingsButton.Click -= this.SettingsButtonClick;
        _savePresetButton.Click -= this.SavePresetButtonClick;

        _presetsComboBox.Dispose();
        _resetButton.Dispose();
        _savePresetButton.Dispose();
        _settingsButton.Dispose();
        _tooltip.Dispose();
        _toolStripLabel.Dispose();

        _presetsComboBox.SelectedIndexChanged -= this.PresetsComboBoxOnSelectedIndexChanged;
        _presetsComboBox.GotFocus -= this.PresetsComboBoxGotFocus;
      }

      base.Dispose(disposing);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.LayoutAll();
    }

    protected virtual void OnLoadPreset(LoadPresetEventArgs e)
    {
      EventHandler<LoadPresetEventArgs> handler;

      handler = (EventHandler<LoadPresetEventArgs>)this.Events[EventLoadPreset];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);

      this.LayoutAll();
    }

    /// <summary>
    /// The list is rebuilt before handlers run, so subscribers already see the new manager's
    /// presets, with the previous selection kept if its name still exists.
    /// </summary>
    protected virtual void OnPresetManagerChanged(EventArgs e)
    {
      this.RefreshPresets(true);

      EventHandler handler;

      handler = (EventHandler)this.Events[EventPresetManagerChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnRequestPresetManager(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventRequestPresetManager];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnResetToDefault(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventResetToDefault];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      this.LayoutAll();
    }

    protected virtual void OnSavePreset(SavePresetEventArgs e)
    {
      EventHandler<SavePresetEventArgs> handler;

      handler = (EventHandler<SavePresetEventArgs>)this.Events[EventSavePreset];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnTokenChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventTokenChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Acts only when Token is set and the manager has a non-empty PresetPath. An empty name, an
    /// invalid file name, a declined overwrite or a failed save each return leaving e unchanged;
    /// only a successful save sets Cancel to false and PresetName to the chosen name.
    /// </summary>
    private void AskUserForPresetName(SavePresetEventArgs e)
    {
      if (this.Token != null)
      {
        if (!string.IsNullOrEmpty(PresetManager.PresetPath))
        {
          string name;

          name = InputDialog.ShowInputDialog(this, Cyotek.TranslationProvider.Translate(Strings.PresetPrompt, 'n'), Cyotek.TranslationProvider.Translate(Strings.PresetCaption), e.PresetName);

          if (!string.IsNullOrEmpty(name))
          {
            if (Cyotek.IO.Path.IsValidFileName(name))
            {
              this.CheckPresetManager();

              // Existing names need explicit confirmation; declining leaves the earlier preset
              // untouched.
              if (this.PresetManager.ContainsKey(name))
              {
                if (!MessageWindow.Confirm(Cyotek.TranslationProvider.TranslateFormat(Strings.PresetOverWritePromptFormat, name), Cyotek.TranslationProvider.Translate(Strings.PresetCaption)))
                {
                  return;
                }
              }

              // Errors from saving are shown to the user and swallowed, so the caller continues
              // with e unchanged.
              try
              {
                this.PresetManager.SavePreset(name, this.Token);

                e.Cancel = false;
                e.PresetName = name;
              }
              catch (Exception ex)
              {
                MessageWindow.Show(ex);
              }
            }
            else
            {
              MessageWindow.Show(Cyotek.TranslationProvider.TranslateFormat(Strings.MakeSafeFileNameErrorFormat, name), MessageBoxIcon.Exclamation);
            }

          }
        }
        else
        {
          MessageWindow.Show(Strings.InvalidPresetDirectoryMessage, MessageBoxIcon.Exclamation);
        }
      }
    }

    /// <summary>
    /// Raises RequestPresetManager only while PresetManager is null. If no handler assigns one it
    /// stays null; if one does, the setter refreshes the list at once.
    /// </summary>
    private void CheckPresetManager()
    {
      if (this.PresetManager == null)
      {
        this.OnRequestPresetManager(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Focusing the list gives a lazily supplied manager the chance to fill it.
    /// </summary>
    private void PresetsComboBoxGotFocus(object sender, EventArgs e)
    {
      this.CheckPresetManager();
    }

    private void PresetsComboBoxOnSelectedIndexChanged(object sender, EventArgs e)
    {
      int selectedIndex;

      selectedIndex = _presetsComboBox.SelectedIndex;

      // -1 means the selection was cleared, as the reset button does, so no preset is loaded.
      if (selectedIndex != -1)
      {
        ImageComboItem item;

        item = _presetsComboBox.SelectedItem as ImageComboItem;

        if (item != null)
        {
          LoadPresetEventArgs args;

          // Entries are keyed by preset name, so the key indexes straight back into the manager.
          args = new LoadPresetEventArgs(this.PresetManager[item.Key]);

          this.OnLoadPreset(args);
        }
      }
    }

    /// <summary>
    /// Every button shares the one ToolTip component, which Dispose releases.
    /// </summary>
    private Control AddButton(Image image, string toolTip)
    {
      Control button;

      button = this.CreateButton(image);

      this.Controls.Add(button);
      _tooltip.SetToolTip(button, toolTip);

      return button;
    }

    /// <summary>
    /// Wires selection changes to LoadPreset and focus to the lazy manager request.
    /// </summary>
    private Cyotek.Windows.Forms.ImageComboBox AddComboBox()
    {
      Cyotek.Windows.Forms.ImageComboBox comboBox;

      comboBox = (Cyotek.Windows.Forms.ImageComboBox)this.CreateComboBox();
      comboBox.SelectedIndexChanged += this.PresetsComboBoxOnSelectedIndexChanged;
      this.Controls.Add(comboBox);
      comboBox.GotFocus += this.PresetsComboBoxGotFocus;

      return comboBox;
    }

    private Label AddLabel(string text)
    {
      Label label;

      label = this.CreateLabel(text);
      this.Controls.Add(label);

      return label;
    }

    /// <summary>
    /// Builds the children in row order (label, list, reset, save, manage) and wires their
    /// handlers. At run time captions go through TranslationProvider; in the designer the raw
    /// Strings values are used. Spring is still false during the closing layout pass, so LayoutAll
    /// picks by width.
    /// </summary>
    private void InitializeComponent()
    {
      string labelText = null;
      string resetButtonText = null;
      string savePresetText = null;
      string settingsText = null;

      _tooltip = new System.Windows.Forms.ToolTip();

      if (this.IsRunTime())
      {
        labelText = Cyotek.TranslationProvider.Translate(Strings.SettingsTooltip, 'p');
        resetButtonText = Cyotek.TranslationProvider.Translate(Strings.ResetTooltip);
        savePresetText = Cyotek.TranslationProvider.Translate(Strings.SaveTooltip);
        settingsText = Cyotek.TranslationProvider.Translate(Strings.AddTooltip);
      }
      else
      {
        labelText = Strings.PresetDefaultText;
        resetButtonText = Strings.ResetTooltip;
        savePresetText = Strings.SaveTooltip;
        settingsText = Strings.AddTooltip;
      }

      _toolStripLabel = this.AddLabel(labelText);
      _presetsComboBox = this.AddComboBox();
      _resetButton = this.AddButton(Cyotek.ApplicationServices.ResourceManager.Properties.Resources.BitmapResourceTwo, resetButtonText);
      _resetButton.Click += this.ResetPresetButtonClick;
      _savePresetButton = this.AddButton(Cyotek.ApplicationServices.ResourceManager.Properties.Resources.BitmapResourceThree, savePresetText);
      _savePresetButton.Click += this.SavePresetButtonClick;
      _settingsButton = this.AddButton(Cyotek.ApplicationServices.ResourceManager.Properties.Resources.BitmapResourceOne, settingsText);
      _settingsButton.Click += this.SettingsButtonClick;

      this.LayoutAll();
    }

    /// <summary>
    /// Centers a fixed-width combo box and square buttons whose side is the client height minus
    /// vertical padding; left and right padding are ignored. Example: a 400x25 client, no padding
    /// and a 40-pixel label give buttonSize 25, totalWidth 40+200+75+24 = 339 and x = 30, putting
    /// the label at 30, combo at 73, reset at 279, save at 310 and settings at 335.
    /// </summary>
    private void LayoutHorizontally()
    {
      Padding padding;
      Size size;
      int x;
      int y;
      int buttonSize;
      int totalWidth;

      size = this.ClientSize;

      padding = this.Padding;

      buttonSize = size.Height - padding.Vertical;

      totalWidth = _toolStripLabel.Width + ComboBoxWidth + (buttonSize * 3) + 24;

      x = (size.Width - totalWidth) / 2;
      y = padding.Top;

      _toolStripLabel.Location = new Point(x, y);

      x += _toolStripLabel.Width + LabelSpacing;

      _presetsComboBox.SetBounds(x, y, ComboBoxWidth, buttonSize);

      x += ComboBoxWidth + GroupSpacing;

      _resetButton.SetBounds(x, y, buttonSize, buttonSize);

      x += buttonSize + GroupSpacing;

      _savePresetButton.SetBounds(x, y, buttonSize, buttonSize);

      // No spacing is added here, so the save and manage buttons touch.
      x += buttonSize;

      _settingsButton.SetBounds(x, y, buttonSize, buttonSize);

      // Moves the label so its bottom sits on the combo box's text baseline rather than the top
      // padding line.
      _toolStripLabel.Top = y + DesignerHelpers.GetBaselinePosition(_presetsComboBox) - _toolStripLabel.Height;
    }

    /// <summary>
    /// Pins the label to the left padding and the square buttons to the right padding, then
    /// stretches the combo box across the space between. Example: a 300x25 client, no padding and a
    /// 40-pixel label put settings at 275, save at 250 and reset at 219; the combo box starts at 43
    /// with width 213 - 43 = 170.
    /// </summary>
    private void LayoutHorizontallyR2L()
    {
      int x;
      Padding padding;
      int buttonSize;
      Size size;
      int controlY;

      size = this.ClientSize;

      padding = this.Padding;

      buttonSize = size.Height - padding.Vertical;
      x = padding.Left;
      controlY = padding.Top;

      _toolStripLabel.Location = new Point(x, controlY);

      x = size.Width - (padding.Right + buttonSize);

      _settingsButton.SetBounds(x, controlY, buttonSize, buttonSize);

      x -= buttonSize;

      _savePresetButton.SetBounds(x, controlY, buttonSize, buttonSize);

      x -= buttonSize + GroupSpacing;

      _resetButton.SetBounds(x, controlY, buttonSize, buttonSize);

      x -= GroupSpacing;

      _presetsComboBox.SetBounds(_toolStripLabel.Right + LabelSpacing, controlY, x - (_toolStripLabel.Right + LabelSpacing), buttonSize);

      _toolStripLabel.Top = controlY + DesignerHelpers.GetBaselinePosition(_presetsComboBox) - _toolStripLabel.Height;
    }

    /// <summary>
    /// With reset, remembers the selected key, clears the list and restores that selection by name
    /// after repopulating. Without it, existing entries stay and only unlisted names are appended,
    /// so entries for presets no longer in the manager remain.
    /// </summary>
    private void RefreshPresets(bool reset)
    {
      _presetsComboBox.BeginUpdate();

      ImageComboItem selectedItem;
      string lastSelectedPresetName;

      if (reset)
      {
        selectedItem = _presetsComboBox.SelectedItem as ImageComboItem;
        lastSelectedPresetName = selectedItem != null ? selectedItem.Key : null;

        _presetsComboBox.Items.Clear();
      }
      else
      {
        lastSelectedPresetName = null;
      }

      if (this.PresetManager != null)
      {
        using (IEnumerator<Preset> enumerator = this.PresetManager.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            string name = enumerator.Current.Name;

            // Skips names already listed, which matters when reset is false and the old entries
            // were kept.
            if (_presetsComboBox.FindItemByKey(name) == null)
            {
              _presetsComboBox.Items.Add(new ImageComboItem { Text = name, Key = name });
            }
          }
        }
      }

      // Goes through SelectPreset, so it may raise RequestPresetManager when no manager is set,
      // and may raise LoadPreset.
      this.SelectPreset(lastSelectedPresetName);

      if (this.AutoSelect)
      {
        this.SelectPresetList();
      }

      _presetsComboBox.EndUpdate();
    }

    /// <summary>
    /// Runs only when nothing is selected: tries the last-used name, then the default name; if
    /// neither is listed the selection stays empty.
    /// </summary>
    private void SelectPresetList()
    {
      if (_presetsComboBox.SelectedIndex == -1)
      {
        this.SelectPreset(PresetManager.LastUsedName);

        if (_presetsComboBox.SelectedIndex == -1)
        {
          this.SelectPreset(PresetManager.DefaultName);
        }
      }
    }

    /// <summary>
    /// Only an OK result rebuilds the list, keeping the current selection if its name survives.
    /// </summary>
    private void SettingsButtonClick(object sender, EventArgs e)
    {
      this.CheckPresetManager();

      if (this.PresetManager.ShowManagerDialog(this) == DialogResult.OK)
      {
        this.RefreshPresets(true);
      }
    }

    /// <summary>
    /// ResetToDefault handlers run while the old preset is still shown; clearing to -1 afterwards
    /// raises no LoadPreset.
    /// </summary>
    private void ResetPresetButtonClick(object sender, EventArgs e)
    {
      this.OnResetToDefault(EventArgs.Empty);
      _presetsComboBox.SelectedIndex = -1;
    }

    /// <summary>
    /// The prompt is prefilled with the selected entry's text, which equals its key for entries
    /// this control adds. SavePreset is raised after the prompt in every case; only when Cancel
    /// ends up false are new names appended and the saved preset selected.
    /// </summary>
    private void SavePresetButtonClick(object sender, EventArgs e)
    {
      this.CheckPresetManager();

      SavePresetEventArgs args;
      ImageComboItem imageComboItem;

      imageComboItem = _presetsComboBox.SelectedItem as ImageComboItem;

      args = new SavePresetEventArgs();

      if (imageComboItem != null)
      {
        args.PresetName = imageComboItem.Text;
      }

      this.AskUserForPresetName(args);

      this.OnSavePreset(args);

      if (!args.Cancel)
      {
        this.RefreshPresets(false);
        this.SelectPreset(args.PresetName);
      }
    }

    /// <summary>
    /// Spring true always uses the stretched layout; otherwise the centered one is used from 360
    /// pixels of client width and the stretched one below that.
    /// </summary>
    private void LayoutAll()
    {
      try
      {
        if (this.Spring)
        {
          this.LayoutHorizontallyR2L();
        }
        else
        {
          Size size;

          size = this.ClientSize;

          if (size.Width < 360)
          {
            this.LayoutHorizontallyR2L();
          }
          else
          {
            this.LayoutHorizontally();
          }
        }
      }
      catch
      {
        // layout errors are ignored
      }
    }

    #endregion

  }
}
