/*
 * Provides an abstract editor that lays out a caption label, a text box and a row of buttons
 * (Browse, Open, reset-to-default) across the control's width, for settings edited through a
 * dialog. Subclasses supply ShowDialog, which the Browse button calls, and can override
 * OnOpenClick and OnDefaultClick, which the other two buttons call. Typing in the text box raises
 * OnSettingChanged once a setting is attached. UpdateLayout recomputes all positions whenever the
 * size, font or button visibility changes; the Open and Default buttons are square and sized from
 * the text box height.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Cyotek.Windows.Forms.IndirectUi.Properties;

namespace Cyotek.Windows.Forms.IndirectUi.Editors
{
  public abstract class BrowsableDialogEditor<T> : UiSettingEditor<T> where T : UiSetting
  {
    #region Instance Fields

    private readonly Button _buttonBrowse;
    private readonly Button _buttonDefault;
    private readonly Label _description;
    private readonly Button _openButton;
    private readonly TextBox _textBox;
    private bool _allowEdit;
    private bool _allowOpen;

    private bool _showDefault;

    #endregion

    #region Constructors

    protected BrowsableDialogEditor()
    {
      this.Options = UiSettingOptions.IntegratedLabel | UiSettingOptions.FullWidth;
      _allowOpen = true;
      _allowEdit = true;

      _description = new Label
      {
        AutoSize = true
      };
      _textBox = new TextBox
      {
        AutoCompleteMode = AutoCompleteMode.Suggest
      };
      _buttonBrowse = new Button
      {
        UseVisualStyleBackColor = true,
        Text = TranslationProvider.TranslateWithFallback($"{nameof(BrowsableDialogEditor<T>)}.BrowseButtonText", @"&Browse...")
      };
      _openButton = new Button
      {
        UseVisualStyleBackColor = true,
        Image = Resources.PrimaryImage
      };
      _buttonDefault = new Button
      {
        UseVisualStyleBackColor = true,
        Image = Resources.SecondaryImage,
        Visible = false
      };

      this.UpdateButtonWidth();
      _textBox.TextChanged += this.TextBox_TextChanged;
      _buttonBrowse.Click += this.ButtonBrowse_Click;
      _buttonDefault.Click += this.ButtonDefault_Click;
      _openButton.Click += this.ButtonOpen_Click;

      this.Controls.AddRange(new Control[] { _description, _textBox, _buttonBrowse, _openButton, _buttonDefault });
    }

    #endregion

    #region Properties

    [Category(@"Behavior")]
    [DefaultValue(true)]
    public bool AllowEdit
    {
      get { return _allowEdit; }
      set
      {
        if (_allowEdit != value)
        {
          _allowEdit = value;

          // Only the text box becomes read-only; the Browse button still works, so a dialog can
          // still change Value.
          _textBox.ReadOnly = !_allowEdit;
        }
      }
    }

    [Category(@"Behavior")]
    [DefaultValue(true)]
    public bool AllowOpen
    {
      get { return _allowOpen; }
      set
      {
        if (_allowOpen != value)
        {
          _allowOpen = value;

          _openButton.Visible = value;
          // The text box width depends on how many buttons are visible, so the layout has to be
          // redone.
          this.UpdateLayout();
        }
      }
    }

    [Category(@"Behavior")]
    [DefaultValue(false)]
    public bool ShowDefault
    {
      get { return _showDefault; }
      set
      {
        if (_showDefault != value)
        {
          _showDefault = value;

          _buttonDefault.Visible = value;
          this.UpdateLayout();
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Value
    {
      get { return _textBox.Text; }
      set { _textBox.Text = value; }
    }

    protected TextBox TextBox => _textBox;

    #endregion

    #region Methods

    public override void Attach(T setting)
    {
      base.Attach(setting);

      // The text box starts out showing the setting's ToString form.
      _textBox.Text = setting.ToString();
      _description.Text = setting.Text;
      _buttonDefault.SetToolTipText(TranslationProvider.TranslateWithFallback($"{nameof(BrowsableDialogEditor<T>)}.DefaultButtonToolTip.Text", @"Reset to default"));
    }

    protected virtual void OnDefaultClick(EventArgs e)
    {
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      // _buttonBrowse is still null if this runs before this class's constructor has created the
      // child controls.
      if (_buttonBrowse != null)
      {
        this.UpdateButtonWidth();
        this.UpdateLayout();
        // The control's height is set to end at the bottom of the buttons, which sit below the
        // label and line up with the text box.
        this.Height = _buttonBrowse.Bottom;
      }
    }

    protected virtual void OnOpenClick(EventArgs e)
    {
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      if (_buttonBrowse != null)
      {
        this.UpdateLayout();
      }
    }

    protected abstract DialogResult ShowDialog();

    private void ButtonBrowse_Click(object sender, EventArgs e)
    {
      // The dialog result is ignored here; a subclass's ShowDialog updates Value itself.
      this.ShowDialog();
    }

    private void ButtonDefault_Click(object sender, EventArgs e)
    {
      this.OnDefaultClick(e);
    }

    private void ButtonOpen_Click(object sender, EventArgs e)
    {
      this.OnOpenClick(e);
    }

    private void UpdateButtonWidth()
    {
      // The Browse button is given the measured width of its caption plus 12 pixels, so it follows
      // the current font.
      _buttonBrowse.Width = TextRenderer.MeasureText(_buttonBrowse.Text, this.Font, Size.Empty, TextFormatFlags.NoPadding).Width + 12;
    }

    private void TextBox_TextChanged(object sender, EventArgs e)
    {
      // Text changes made while no setting is attached do not report a setting change.
      if (this.Setting != null)
      {
        this.OnSettingChanged(e);
      }
    }

    private void UpdateLayout()
    {
      int buttonSize;
      int x;
      int padding;

      // With a text box height of 20, each square button is 24 high. With a client width of 300, a
      // Browse width of 70, all margins at 3 and both optional buttons visible: x = 300 - 73 =
      // 227, then 227 - 27 = 200, then 200 - 27 = 173. The text box gets width 173, Browse starts
      // at 176, Open at 249 and Default at 276.
      buttonSize = _textBox.Height + 4;
      padding = _textBox.Margin.Right;
      x = this.ClientSize.Width - (_buttonBrowse.Width + _buttonBrowse.Margin.Right);

      if (this.AllowOpen)
      {
        x = x - (buttonSize + _openButton.Margin.Right);
      }

      if (this.ShowDefault)
      {
        x = x - (buttonSize + _buttonDefault.Margin.Right);
      }

      // The -3 offset moves the label left, so its text lines up with the text box edge.
      _description.Location = new Point(-3, 0);

      _textBox.SetBounds(0, _description.Height + _textBox.Margin.Top, x, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
      // The buttons start 2 pixels above the text box and are 4 pixels taller, so the text box
      // sits centred against them.
      _buttonBrowse.SetBounds(x + padding, _textBox.Top - 2, 0, buttonSize, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Height);

      x += padding + _buttonBrowse.Width + _buttonBrowse.Margin.Right;

      if (this.AllowOpen)
      {
        _openButton.SetBounds(x, _buttonBrowse.Top, buttonSize, buttonSize);

        x += _openButton.Width + _openButton.Margin.Right;
      }

      if (this.ShowDefault)
      {
        _buttonDefault.SetBounds(x, _buttonBrowse.Top, buttonSize, buttonSize);
      }
    }

    #endregion
  }
}
