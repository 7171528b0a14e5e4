/*
 * Hosts a horizontal bar holding a label, a preset drop-down list and two image buttons, and turns
 * their clicks and selections into events for the owning form. The list is filled from the
 * assigned PresetManager. When no manager is assigned, focusing the list or clicking save raises
 * RequestPresetManager so the host can supply one. Choosing an entry raises LoadPreset with the
 * matching preset. The reset button raises ResetToDefault and clears the selection. The save
 * button raises SavePreset, then refreshes the list and selects the saved name unless a handler
 * cancels. Layout is recomputed whenever size, font or padding changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  [DefaultEvent(nameof(RequestPresetManager))]
  public class PresetCommandBar : Control
  {
    #region Constants

    /// <summary>
    /// Fixed width of the preset list in pixels; UpdateLayout also counts it when centring the row.
    /// </summary>
    private const int _comboBoxWidth = 200;

    /// <summary>
    /// Pixel gap between neighbouring child controls; three such gaps equal the 18 added in
    /// UpdateLayout.
    /// </summary>
    private const int _largeGap = 6;

    /// <summary>
    /// Each of these is a key into the inherited Events list, so handlers are stored there instead
    /// of in a delegate field per event.
    /// </summary>
    private static readonly object _eventLoadPreset = new object();

    private static readonly object _eventPresetManagerChanged = new object();

    private static readonly object _eventRequestPresetManager = new object();

    private static readonly object _eventResetToDefault = new object();

    private static readonly object _eventSavePreset = new object();

    #endregion

    #region Instance Fields

    private PresetManager _presetManager;

    private ImageComboBox _presetsComboBox;

    private Label _previewLabel;

    private Control _resetToDefaultButton;

    private Control _saveButton;

    private ToolTip _toolTip;

    #endregion

    #region Constructors

    public PresetCommandBar()
    {
      // The bar itself is not selectable; only its child controls take focus.
      this.SetStyle(ControlStyles.Selectable, false);

      // Children are created before the size is set, so the layout run by the resize has controls
      // to arrange.
      this.CreateControls();

      this.Size = new Size(300, 25);
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler<LoadPresetEventArgs> LoadPreset
    {
      add { this.Events.AddHandler(_eventLoadPreset, value); }
      remove { this.Events.RemoveHandler(_eventLoadPreset, value); }
    }

    [Category("Property Changed")]
    public event EventHandler PresetManagerChanged
    {
      add { this.Events.AddHandler(_eventPresetManagerChanged, value); }
      remove { this.Events.RemoveHandler(_eventPresetManagerChanged, value); }
    }

    [Category("Data")]
    public event EventHandler RequestPresetManager
    {
      add { this.Events.AddHandler(_eventRequestPresetManager, value); }
      remove { this.Events.RemoveHandler(_eventRequestPresetManager, value); }
    }

    [Category("Action")]
    public event EventHandler ResetToDefault
    {
      add { this.Events.AddHandler(_eventResetToDefault, value); }
      remove { this.Events.RemoveHandler(_eventResetToDefault, value); }
    }

    [Category("Data")]
    public event EventHandler<SavePresetEventArgs> SavePreset
    {
      add { this.Events.AddHandler(_eventSavePreset, value); }
      remove { this.Events.RemoveHandler(_eventSavePreset, value); }
    }

    #endregion

    #region Properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
    public virtual PresetManager PresetManager
    {
      get { return _presetManager; }
      set
      {
        // Assigning the same instance again does nothing: the list is not reloaded and no change
        // event is raised.
        if (_presetManager != value)
        {
          _presetManager = value;
          this.OnPresetManagerChanged(EventArgs.Empty);
        }
      }
    }
    #endregion

    #region Methods

    protected virtual Control CreateButton(Image image)
    {
      return new Button
      {
        UseVisualStyleBackColor = true,
        Image = image,
        ImageAlign = ContentAlignment.MiddleCenter
      };
    }

    protected virtual ImageComboBox CreateComboBox()
    {
      return new ImageComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
    }

    protected virtual Label CreateLabel(string text)
    {
      return new Label { Text = text, AutoSize = true };
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Each child is removed from the bar and has its handlers unhooked before it is disposed.
        this.Controls.Remove(_resetToDefaultButton);
        _resetToDefaultButton.Click -= this.ResetToDefaultButtonClickHandler;
        _resetToDefaultButton.Dispose();

        this.Controls.Remove(_saveButton);
        _saveButton.Click -= this.SaveButtonClickHandler;
        _saveButton.Dispose();

        this.Controls.Remove(_presetsComboBox);
        _presetsComboBox.GotFocus -= this.ComboBoxDropDownHandler;
        _presetsComboBox.SelectedIndexChanged -= this.ComboBoxSelectedIndexChangedHandler;
        _presetsComboBox.Dispose();

        this.Controls.Remove(_previewLabel);
        _previewLabel.Dispose();

        _toolTip.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.UpdateLayout();
    }

    protected virtual void OnLoadPreset(LoadPresetEventArgs e)
    {
      var handler = (EventHandler<LoadPresetEventArgs>)this.Events[_eventLoadPreset];
      handler?.Invoke(this, e);
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);

      this.UpdateLayout();
    }

    protected virtual void OnPresetManagerChanged(EventArgs e)
    {
      // The list is cleared and refilled before subscribers are notified, so they see the new
      // manager's presets; with a null manager it stays empty.
      _presetsComboBox.Items.Clear();

      this.LoadPresets();

      var handler = (EventHandler)this.Events[_eventPresetManagerChanged];
      handler?.Invoke(this, e);
    }

    protected virtual void OnRequestPresetManager(EventArgs e)
    {
      var handler = (EventHandler)this.Events[_eventRequestPresetManager];
      handler?.Invoke(this, e);
    }

    protected virtual void OnResetToDefault(EventArgs e)
    {
      var handler = (EventHandler)this.Events[_eventResetToDefault];
      handler?.Invoke(this, e);
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      this.UpdateLayout();
    }

    protected virtual void OnSavePreset(SavePresetEventArgs e)
    {
      var handler = (EventHandler<SavePresetEventArgs>)this.Events[_eventSavePreset];
      handler?.Invoke(this, e);
    }

    private void CheckPresetManager()
    {
      // Lets the host supply a manager lazily; a handler that sets PresetManager reloads the list
      // through the property setter.
      if (this.PresetManager == null)
      {
        this.OnRequestPresetManager(EventArgs.Empty);
      }
    }

    private void ComboBoxDropDownHandler(object sender, EventArgs e)
    {
      this.CheckPresetManager();
    }

    private void ComboBoxSelectedIndexChangedHandler(object sender, EventArgs e)
    {
      // An index of -1, as set by the reset button, means no preset is chosen, and nothing is
      // raised.
      if (_presetsComboBox.SelectedIndex != -1)
      {
        ImageComboItem item;

        item = _presetsComboBox.SelectedItem as ImageComboItem;

        if (item != null)
        {
          Preset preset;
          LoadPresetEventArgs args;

          // The item key holds the preset name, as set in LoadPresets, and is used to look the
          // preset up in the manager.
          preset = _presetManager[item.Key];
          args = new LoadPresetEventArgs(preset);

          this.OnLoadPreset(args);
        }
      }

    }

    private Control CreateAndAddButton(Image image, string toolTipText)
    {
      Control button;

      button = this.CreateButton(image);

      this.Controls.Add(button);
      _toolTip.SetToolTip(button, toolTipText);

      return button;
    }

    private ImageComboBox CreateAndAddComboBox()
    {
      ImageComboBox comboBox;

      comboBox = this.CreateComboBox();
      comboBox.GotFocus += this.ComboBoxDropDownHandler;
      comboBox.SelectedIndexChanged += this.ComboBoxSelectedIndexChangedHandler;

      this.Controls.Add(comboBox);

      return comboBox;
    }

    private Label CreateAndAddLabel(string text)
    {
      Label label;

      label = this.CreateLabel(text);
      this.Controls.Add(label);

      return label;
    }

    private void CreateControls()
    {
      // The tooltip must exist before the buttons are made, since CreateAndAddButton registers
      // their tips on it.
      _toolTip = new ToolTip();

      _previewLabel = this.CreateAndAddLabel("&Presets:");
      _presetsComboBox = this.CreateAndAddComboBox();
      _resetToDefaultButton = this.CreateAndAddButton(ResourceHelpers.RevertToDefault, "Reset To Default");
      _resetToDefaultButton.Click += this.ResetToDefaultButtonClickHandler;
      _saveButton = this.CreateAndAddButton(ResourceHelpers.Save, "Save Preset");
      _saveButton.Click += this.SaveButtonClickHandler;

      this.UpdateLayout();
    }

    private void LoadPresets()
    {
      // BeginUpdate and EndUpdate bracket the additions so the list redraws once.
      _presetsComboBox.BeginUpdate();

      if (_presetManager != null)
      {
        foreach (Preset preset in _presetManager)
        {
          string name;

          name = preset.Name;

          // Names already listed are skipped, so duplicate names in the manager show once and a
          // reload after saving adds only new names; entries are never removed here.
          if (_presetsComboBox.FindItemByKey(name) == null)
          {
            _presetsComboBox.Items.Add(new ImageComboItem { Text = name, Key = name });
          }
        }
      }

      _presetsComboBox.EndUpdate();
    }

    private void ResetToDefaultButtonClickHandler(object sender, EventArgs e)
    {
      // Subscribers restore the defaults first; clearing the selection afterwards is ignored by
      // the selection handler because the index is -1.
      this.OnResetToDefault(EventArgs.Empty);
      _presetsComboBox.SelectedIndex = -1;
    }

    private void SaveButtonClickHandler(object sender, EventArgs e)
    {
      SavePresetEventArgs args;
      ImageComboItem selectedItem;

      // Gives the host a chance to assign a manager before the save is announced.
      this.CheckPresetManager();

      args = new SavePresetEventArgs();
      selectedItem = _presetsComboBox.SelectedItem as ImageComboItem;

      // With nothing selected, PresetName keeps whatever SavePresetEventArgs starts with, and
      // handlers may set it.
      if (selectedItem != null)
      {
        args.PresetName = selectedItem.Text;
      }

      this.OnSavePreset(args);

      // Unless cancelled, the list picks up any new name and the selection moves to the name the
      // handler left in PresetName.
      if (!args.Cancel)
      {
        this.LoadPresets();
        _presetsComboBox.SelectedItem = _presetsComboBox.FindItemByKey(args.PresetName);
      }
    }

    /// <summary>
    /// Places the four controls in one row, centred horizontally: label, list, then two square
    /// buttons whose side equals the height inside the padding.
    /// </summary>
    private void UpdateLayout()
    {
      try
      {
        Size clientSize;
        Padding padding;
        int contentHeight;
        int totalWidth;
        int x;
        int y;
        int baseline;

        clientSize = this.ClientSize;
        padding = this.Padding;
        contentHeight = clientSize.Height - padding.Vertical;
        // For a 400 by 25 client area, no padding and a 48-pixel label: contentHeight is 25,
        // totalWidth is 48 + 200 + 50 + 18 = 316, and x is 42. The list then starts at 96, reset
        // at 302 and save at 333, ending at 358 with 42 pixels to spare on the right. A row wider
        // than the client area gives a negative x.
        totalWidth = _previewLabel.Width + _comboBoxWidth + (contentHeight * 2) + 18;
        x = (clientSize.Width - totalWidth) / 2;
        y = padding.Top;

        baseline = Cyotek.Windows.Forms.DesignerHelpers.GetBaselinePosition(_presetsComboBox);

        // Puts the label's bottom edge on the list's text baseline so their text lines up.
        _previewLabel.Location = new Point(x, y + baseline - _previewLabel.Height);
        x += _previewLabel.Width + _largeGap;

        _presetsComboBox.SetBounds(x, y, _comboBoxWidth, contentHeight);
        x += _comboBoxWidth + _largeGap;

        _resetToDefaultButton.SetBounds(x, y, contentHeight, contentHeight);
        x += contentHeight + _largeGap;

        _saveButton.SetBounds(x, y, contentHeight, contentHeight);
      }
      catch
      {
      }
    }

    #endregion
  }
}
