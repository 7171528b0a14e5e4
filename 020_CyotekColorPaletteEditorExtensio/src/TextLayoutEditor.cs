/*
 * A user control that edits a TextLayout object in place. Assigning Layout loads the layout's
 * font, colors, anti-alias flag, position, alignments, offset and maximum size into child
 * controls, then raises TextLayoutChanged. Each editing control's handler writes its value back
 * into the same layout, most of them only when it differs. Each write refreshes all controls and
 * raises SettingsEdited. UpdateValue sets controls whose change events call back into those
 * handlers, and the equality checks stop that refresh from counting as a user edit. Handlers do
 * nothing while Layout is null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using Cyotek.ColorPaletteEditor.Extensions.PreviewImage.Properties;

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
    [DefaultEvent("ValueChanged")]
    internal sealed class TextLayoutEditor : UserControl
    {
        #region Fields

        /// <summary>
        /// Keys into the control's Events list. Each key identifies one event's handler chain, so a
        /// handler is stored only for an event that has subscribers.
        /// </summary>
        private static readonly object TextLayoutChangedEvent = new object();

        private static readonly object SettingsEditedEvent = new object();

        /// <summary>
        /// The layout being edited. Handlers change this object directly, so the caller sees the
        /// edits on the object it assigned.
        /// </summary>
        private TextLayout _layout;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TextLayoutEditor" /> class.
        /// </summary>
        public TextLayoutEditor()
        {
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Raised when Layout is assigned a different value, after the controls have been refreshed
        /// from it.
        /// </summary>
        [Category("Property Changed")]
        public event EventHandler TextLayoutChanged
        {
            add
            {
                Events.AddHandler(TextLayoutChangedEvent, value);
            }
            remove
            {
                Events.RemoveHandler(TextLayoutChangedEvent, value);
            }
        }

        /// <summary>
        /// Raised after a user change has been written into the current layout. Layout still refers
        /// to the same object.
        /// </summary>
        [Category("Property Changed")]
        public event EventHandler SettingsEdited
        {
            add
            {
                Events.AddHandler(SettingsEditedEvent, value);
            }
            remove
            {
                Events.RemoveHandler(SettingsEditedEvent, value);
            }
        }

        #endregion

        #region Public Properties

        [Browsable(false)]
        public TextLayout Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                // Reassigning the current value does nothing, so the controls are not reloaded.
                // Assigning null still raises TextLayoutChanged but leaves the controls showing
                // the previous values.
                if (_layout != value)
                {
                    _layout = value;
                    OnTextLayoutChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Captions are replaced only at run time, so the designer keeps the text set in
            // InitializeComponent. Each call pairs a control with a looked-up string, and labels,
            // buttons and the check box also get a letter.
            if (!this.IsDesignTime())
            {
                TranslationServices.T(_textInfoGroupBox, global::StringLookup.fl(14605));
                TranslationServices.T(_textFontLabel, global::StringLookup.fl(15616), 'f');
                TranslationServices.T(_textFontButton, global::StringLookup.fl(15826), 'b');
                TranslationServices.T(_textAntiAliasLabel, global::StringLookup.fl(15645), 'a');
                TranslationServices.T(_textColorLabel, global::StringLookup.fl(15846), 'c');
                TranslationServices.T(_backColorLabel, global::StringLookup.fl(14887), 'g');
                TranslationServices.T(_alignmentLabel, global::StringLookup.fl(15791), 'h');
                TranslationServices.T(_lineAlignmentLabel, global::StringLookup.fl(15683), 'v');
                TranslationServices.T(_alignmentGroupBox, global::StringLookup.fl(14958));
                TranslationServices.T(_textPositionLabel, global::StringLookup.fl(14854), 'p');
                TranslationServices.T(_textOffsetLabel, global::StringLookup.fl(15756), 'o');
                TranslationServices.T(_textMaximumSizeLabel, global::StringLookup.fl(14922), 'm');
                TranslationServices.T(_positionGroupBox, global::StringLookup.fl(15712));
            }
        }

        private void _alignmentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Near is the fallback value. UpdateValue's SetValue fires this handler too, but the
            // comparison with the layout then finds nothing new and SettingsEdited is not raised
            // again.
            StringAlignment alignment = _alignmentComboBox.GetValue(StringAlignment.Near);

            if (_layout != null && _layout.Alignment != alignment)
            {
                _layout.Alignment = alignment;

                OnSettingsEdited(EventArgs.Empty);
            }
        }

        private void _textAntiAliasLabel_CheckedChanged(object sender, EventArgs e)
        {
            // The check box state is compared with the layout first, so a refresh from UpdateValue
            // does not count as an edit.
            if (_layout != null && _layout.AntiAlias != _textAntiAliasLabel.Checked)
            {
                _layout.AntiAlias = _textAntiAliasLabel.Checked;

                OnSettingsEdited(EventArgs.Empty);
            }
        }

        private void _textBackColorButton_ColorChanged(object sender, EventArgs e)
        {
            if (_layout != null && _layout.BackColor != _textBackColorButton.Color)
            {
                _layout.BackColor = _textBackColorButton.Color;

                OnSettingsEdited(EventArgs.Empty);
            }
        }

        private void _textFontButton_Click(object sender, EventArgs e)
        {
            if (_layout != null)
            {
                // The dialog opens on the current font. On OK the chosen font is stored and
                // SettingsEdited is raised, even if the same font was picked, because no
                // comparison is made. Cancel leaves the layout untouched.
                using (Cyotek.Windows.Forms.FontDialog dialog = new Cyotek.Windows.Forms.FontDialog())
                {
                    dialog.Font = _layout.Font;

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        _layout.Font = dialog.Font;

                        OnSettingsEdited(EventArgs.Empty);
                    }
                }
            }
        }

        private void _textLineAlignmentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            StringAlignment alignment = _textLineAlignmentComboBox.GetValue(StringAlignment.Near);

            if (_layout != null && _layout.LineAlignment != alignment)
            {
                _layout.LineAlignment = alignment;

                OnSettingsEdited(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Copies every layout property into its control. _layout must not be null, because Font is
        /// read without a check. Each caller checks this first.
        /// </summary>
        private void UpdateValue()
        {
            Font font = _layout.Font;

            // A null font shows as empty text instead of being passed to ToFriendlyName.
            _textFontTextBox.Text = font != null ? FontExtensions.ToFriendlyName(font) : null;
            _textTextColorButton.Color = _layout.TextColor;
            _textBackColorButton.Color = _layout.BackColor;
            _textAntiAliasLabel.Checked = _layout.AntiAlias;
            _textPositionComboBox.SetValue(_layout.Position);
            _alignmentComboBox.SetValue(_layout.Alignment);
            _textLineAlignmentComboBox.SetValue(_layout.LineAlignment);
            _textOffsetNumericUpDown.Value = _layout.Offset;
            _textMaximumSizeNumericUpDown.Value = _layout.MaximumSize;
        }

        private void _textPositionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Bottom is the fallback position when the combo box gives no value.
            TextPosition position = _textPositionComboBox.GetValue(TextPosition.Bottom);

            if (_layout != null && _layout.Position != position)
            {
                _layout.Position = position;

                OnSettingsEdited(EventArgs.Empty);
            }
        }

        private void _textMaximumSizeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The designer sets a Maximum of 256 on this up-down, which bounds the value stored
            // here.
            int value = _textMaximumSizeNumericUpDown.Value;

            if (_layout != null && _layout.MaximumSize != value)
            {
                _layout.MaximumSize = value;

                OnSettingsEdited(EventArgs.Empty);
            }
        }

        private void _textOffsetNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Same pattern as the maximum size handler: the value is limited by the designer's
            // Maximum of 256 and written only when it differs.
            int value = _textOffsetNumericUpDown.Value;

            if (_layout != null && _layout.Offset != value)
            {
                _layout.Offset = value;

                OnSettingsEdited(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="TextLayoutChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnTextLayoutChanged(EventArgs e)
        {
            // Controls are refreshed before subscribers run, so handlers see the editor in sync
            // with the new layout. A null layout skips the refresh but still notifies.
            if (_layout != null)
            {
                this.UpdateValue();
            }

            EventHandler eventHandler = (EventHandler)Events[TextLayoutChangedEvent];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        private void OnSettingsEdited(EventArgs e)
        {
            // No null check here, because every caller has already checked _layout. Reloading all
            // controls also resets the control whose own event caused the edit.
            this.UpdateValue();

            EventHandler eventHandler = (EventHandler)Events[SettingsEditedEvent];

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        private void _textTextColorButton_ColorChanged(object sender, EventArgs e)
        {
            // Like the back color handler, this compares before writing, so setting the button's
            // color from UpdateValue is ignored.
            if (_layout != null && _layout.TextColor != _textTextColorButton.Color)
            {
                _layout.TextColor = _textTextColorButton.Color;

                OnSettingsEdited(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Releases the component container when one exists, then lets the base control dispose its
        /// children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _positionGroupBox = new System.Windows.Forms.GroupBox();
            _textMaximumSizeNumericUpDown = new IntegerUpDown();
            _textMaximumSizeLabel = new System.Windows.Forms.Label();
            _textOffsetNumericUpDown = new IntegerUpDown();
            _textOffsetLabel = new System.Windows.Forms.Label();
            _textPositionComboBox = new EnumEditorComboBox();
            _textPositionLabel = new System.Windows.Forms.Label();
            _alignmentGroupBox = new System.Windows.Forms.GroupBox();
            _lineAlignmentLabel = new System.Windows.Forms.Label();
            _alignmentComboBox = new EnumEditorComboBox();
            _alignmentLabel = new System.Windows.Forms.Label();
            _textLineAlignmentComboBox = new EnumEditorComboBox();
            _textInfoGroupBox = new System.Windows.Forms.GroupBox();
            _backColorLabel = new System.Windows.Forms.Label();
            _textBackColorButton = new Cyotek.Windows.Forms.ColorButton();
            _textFontTextBox = new System.Windows.Forms.TextBox();
            _textFontLabel = new System.Windows.Forms.Label();
            _textAntiAliasLabel = new System.Windows.Forms.CheckBox();
            _textTextColorButton = new Cyotek.Windows.Forms.ColorButton();
            _textFontButton = new System.Windows.Forms.Button();
            _textColorLabel = new System.Windows.Forms.Label();
            _positionGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_textMaximumSizeNumericUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_textOffsetNumericUpDown).BeginInit();
            _alignmentGroupBox.SuspendLayout();
            _textInfoGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _positionGroupBox
            // 
            _positionGroupBox.Controls.Add(_textMaximumSizeNumericUpDown);
            _positionGroupBox.Controls.Add(_textMaximumSizeLabel);
            _positionGroupBox.Controls.Add(_textOffsetNumericUpDown);
            _positionGroupBox.Controls.Add(_textOffsetLabel);
            _positionGroupBox.Controls.Add(_textPositionComboBox);
            _positionGroupBox.Controls.Add(_textPositionLabel);
            _positionGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            _positionGroupBox.Location = new System.Drawing.Point(0, 211);
            _positionGroupBox.Name = global::StringLookup.fl(16267);
            _positionGroupBox.Size = new System.Drawing.Size(259, 106);
            _positionGroupBox.TabIndex = 2;
            _positionGroupBox.TabStop = false;
            _positionGroupBox.Text = global::StringLookup.fl(16273);
            // 
            // _textMaximumSizeNumericUpDown
            // 
            _textMaximumSizeNumericUpDown.Location = new System.Drawing.Point(92, 74);
            _textMaximumSizeNumericUpDown.Maximum = 256;
            _textMaximumSizeNumericUpDown.Name = global::StringLookup.fl(16303);
            _textMaximumSizeNumericUpDown.Size = new System.Drawing.Size(60, 20);
            _textMaximumSizeNumericUpDown.TabIndex = 5;
            _textMaximumSizeNumericUpDown.ValueChanged += new System.EventHandler(this._textMaximumSizeNumericUpDown_ValueChanged);
            // 
            // _textMaximumSizeLabel
            // 
            _textMaximumSizeLabel.AutoSize = true;
            _textMaximumSizeLabel.Location = new System.Drawing.Point(11, 76);
            _textMaximumSizeLabel.Name = global::StringLookup.fl(16317);
            _textMaximumSizeLabel.Size = new System.Drawing.Size(75, 13);
            _textMaximumSizeLabel.TabIndex = 4;
            _textMaximumSizeLabel.Text = global::StringLookup.fl(16372);
            // 
            // _textOffsetNumericUpDown
            // 
            _textOffsetNumericUpDown.Location = new System.Drawing.Point(92, 48);
            _textOffsetNumericUpDown.Maximum = 256;
            _textOffsetNumericUpDown.Name = global::StringLookup.fl(16180);
            _textOffsetNumericUpDown.Size = new System.Drawing.Size(60, 20);
            _textOffsetNumericUpDown.TabIndex = 3;
            _textOffsetNumericUpDown.ValueChanged += new System.EventHandler(this._textOffsetNumericUpDown_ValueChanged);
            // 
            // _textOffsetLabel
            // 
            _textOffsetLabel.AutoSize = true;
            _textOffsetLabel.Location = new System.Drawing.Point(11, 50);
            _textOffsetLabel.Name = global::StringLookup.fl(16197);
            _textOffsetLabel.Size = new System.Drawing.Size(38, 13);
            _textOffsetLabel.TabIndex = 2;
            _textOffsetLabel.Text = global::StringLookup.fl(16076);
            // 
            // _textPositionComboBox
            // 
            _textPositionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            _textPositionComboBox.FormattingEnabled = true;
            _textPositionComboBox.ItemHeight = 17;
            _textPositionComboBox.Location = new System.Drawing.Point(92, 19);
            _textPositionComboBox.Name = global::StringLookup.fl(16099);
            _textPositionComboBox.Size = new System.Drawing.Size(161, 23);
            _textPositionComboBox.Sorted = false;
            _textPositionComboBox.TabIndex = 1;
            _textPositionComboBox.SelectedIndexChanged += new System.EventHandler(this._textPositionComboBox_SelectedIndexChanged);
            // 
            // _textPositionLabel
            // 
            _textPositionLabel.AutoSize = true;
            _textPositionLabel.Location = new System.Drawing.Point(10, 22);
            _textPositionLabel.Name = global::StringLookup.fl(15898);
            _textPositionLabel.Size = new System.Drawing.Size(47, 13);
            _textPositionLabel.TabIndex = 0;
            _textPositionLabel.Text = global::StringLookup.fl(15901);
            // 
            // _alignmentGroupBox
            // 
            _alignmentGroupBox.Controls.Add(_lineAlignmentLabel);
            _alignmentGroupBox.Controls.Add(_alignmentComboBox);
            _alignmentGroupBox.Controls.Add(_alignmentLabel);
            _alignmentGroupBox.Controls.Add(_textLineAlignmentComboBox);
            _alignmentGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            _alignmentGroupBox.Location = new System.Drawing.Point(0, 130);
            _alignmentGroupBox.Name = global::StringLookup.fl(15912);
            _alignmentGroupBox.Size = new System.Drawing.Size(259, 81);
            _alignmentGroupBox.TabIndex = 1;
            _alignmentGroupBox.TabStop = false;
            _alignmentGroupBox.Text = global::StringLookup.fl(15926);
            // 
            // _lineAlignmentLabel
            // 
            _lineAlignmentLabel.AutoSize = true;
            _lineAlignmentLabel.Location = new System.Drawing.Point(10, 51);
            _lineAlignmentLabel.Name = global::StringLookup.fl(15933);
            _lineAlignmentLabel.Size = new System.Drawing.Size(45, 13);
            _lineAlignmentLabel.TabIndex = 2;
            _lineAlignmentLabel.Text = global::StringLookup.fl(15940);
            // 
            // _alignmentComboBox
            // 
            _alignmentComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            _alignmentComboBox.FormattingEnabled = true;
            _alignmentComboBox.ItemHeight = 17;
            _alignmentComboBox.Location = new System.Drawing.Point(92, 19);
            _alignmentComboBox.Name = global::StringLookup.fl(12689);
            _alignmentComboBox.Size = new System.Drawing.Size(161, 23);
            _alignmentComboBox.Sorted = false;
            _alignmentComboBox.TabIndex = 1;
            _alignmentComboBox.SelectedIndexChanged += new System.EventHandler(this._alignmentComboBox_SelectedIndexChanged);
            // 
            // _alignmentLabel
            // 
            _alignmentLabel.AutoSize = true;
            _alignmentLabel.Location = new System.Drawing.Point(11, 22);
            _alignmentLabel.Name = global::StringLookup.fl(12782);
            _alignmentLabel.Size = new System.Drawing.Size(57, 13);
            _alignmentLabel.TabIndex = 0;
            _alignmentLabel.Text = global::StringLookup.fl(12579);
            // 
            // _textLineAlignmentComboBox
            // 
            _textLineAlignmentComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            _textLineAlignmentComboBox.FormattingEnabled = true;
            _textLineAlignmentComboBox.ItemHeight = 17;
            _textLineAlignmentComboBox.Location = new System.Drawing.Point(92, 48);
            _textLineAlignmentComboBox.Name = global::StringLookup.fl(12588);
            _textLineAlignmentComboBox.Size = new System.Drawing.Size(161, 23);
            _textLineAlignmentComboBox.Sorted = false;
            _textLineAlignmentComboBox.TabIndex = 3;
            _textLineAlignmentComboBox.SelectedIndexChanged += new System.EventHandler(this._textLineAlignmentComboBox_SelectedIndexChanged);
            // 
            // _textInfoGroupBox
            // 
            _textInfoGroupBox.Controls.Add(_backColorLabel);
            _textInfoGroupBox.Controls.Add(_textBackColorButton);
            _textInfoGroupBox.Controls.Add(_textFontTextBox);
            _textInfoGroupBox.Controls.Add(_textFontLabel);
            _textInfoGroupBox.Controls.Add(_textAntiAliasLabel);
            _textInfoGroupBox.Controls.Add(_textTextColorButton);
            _textInfoGroupBox.Controls.Add(_textFontButton);
            _textInfoGroupBox.Controls.Add(_textColorLabel);
            _textInfoGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            _textInfoGroupBox.Location = new System.Drawing.Point(0, 0);
            _textInfoGroupBox.Name = global::StringLookup.fl(12614);
            _textInfoGroupBox.Size = new System.Drawing.Size(259, 130);
            _textInfoGroupBox.TabIndex = 0;
            _textInfoGroupBox.TabStop = false;
            _textInfoGroupBox.Text = global::StringLookup.fl(12620);
            // 
            // _backColorLabel
            // 
            _backColorLabel.AutoSize = true;
            _backColorLabel.Location = new System.Drawing.Point(11, 104);
            _backColorLabel.Name = global::StringLookup.fl(12635);
            _backColorLabel.Size = new System.Drawing.Size(68, 13);
            _backColorLabel.TabIndex = 6;
            _backColorLabel.Text = global::StringLookup.fl(12642);
            // 
            // _textBackColorButton
            // 
            _textBackColorButton.Location = new System.Drawing.Point(92, 99);
            _textBackColorButton.Name = global::StringLookup.fl(12664);
            _textBackColorButton.Size = new System.Drawing.Size(103, 23);
            _textBackColorButton.TabIndex = 7;
            _textBackColorButton.UseVisualStyleBackColor = true;
            _textBackColorButton.ColorChanged += new System.EventHandler(this._textBackColorButton_ColorChanged);
            // 
            // _textFontTextBox
            // 
            _textFontTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            _textFontTextBox.Location = new System.Drawing.Point(92, 21);
            _textFontTextBox.Name = global::StringLookup.fl(12434);
            _textFontTextBox.ReadOnly = true;
            _textFontTextBox.Size = new System.Drawing.Size(80, 20);
            _textFontTextBox.TabIndex = 1;
            // 
            // _textFontLabel
            // 
            _textFontLabel.AutoSize = true;
            _textFontLabel.Location = new System.Drawing.Point(11, 24);
            _textFontLabel.Name = global::StringLookup.fl(12451);
            _textFontLabel.Size = new System.Drawing.Size(31, 13);
            _textFontLabel.TabIndex = 0;
            _textFontLabel.Text = global::StringLookup.fl(12468);
            // 
            // _textAntiAliasLabel
            // 
            _textAntiAliasLabel.AutoSize = true;
            _textAntiAliasLabel.Location = new System.Drawing.Point(92, 47);
            _textAntiAliasLabel.Name = global::StringLookup.fl(12486);
            _textAntiAliasLabel.Size = new System.Drawing.Size(69, 17);
            _textAntiAliasLabel.TabIndex = 3;
            _textAntiAliasLabel.Text = global::StringLookup.fl(12500);
            _textAntiAliasLabel.UseVisualStyleBackColor = true;
            _textAntiAliasLabel.CheckedChanged += new System.EventHandler(this._textAntiAliasLabel_CheckedChanged);
            // 
            // _textTextColorButton
            // 
            _textTextColorButton.Location = new System.Drawing.Point(92, 70);
            _textTextColorButton.Name = global::StringLookup.fl(12512);
            _textTextColorButton.Size = new System.Drawing.Size(103, 23);
            _textTextColorButton.TabIndex = 5;
            _textTextColorButton.UseVisualStyleBackColor = true;
            _textTextColorButton.ColorChanged += new System.EventHandler(this._textTextColorButton_ColorChanged);
            // 
            // _textFontButton
            // 
            _textFontButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            _textFontButton.Location = new System.Drawing.Point(178, 19);
            _textFontButton.Name = global::StringLookup.fl(12376);
            _textFontButton.Size = new System.Drawing.Size(75, 23);
            _textFontButton.TabIndex = 2;
            _textFontButton.Text = global::StringLookup.fl(12393);
            _textFontButton.UseVisualStyleBackColor = true;
            _textFontButton.Click += new System.EventHandler(this._textFontButton_Click);
            // 
            // _textColorLabel
            // 
            _textColorLabel.AutoSize = true;
            _textColorLabel.Location = new System.Drawing.Point(11, 75);
            _textColorLabel.Name = global::StringLookup.fl(12404);
            _textColorLabel.Size = new System.Drawing.Size(34, 13);
            _textColorLabel.TabIndex = 4;
            _textColorLabel.Text = global::StringLookup.fl(13191);
            // 
            // TextLayoutEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_positionGroupBox);
            this.Controls.Add(_alignmentGroupBox);
            this.Controls.Add(_textInfoGroupBox);
            this.Name = global::StringLookup.fl(13199);
            this.Size = new System.Drawing.Size(259, 365);
            _positionGroupBox.ResumeLayout(false);
            _positionGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_textMaximumSizeNumericUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)_textOffsetNumericUpDown).EndInit();
            _alignmentGroupBox.ResumeLayout(false);
            _alignmentGroupBox.PerformLayout();
            _textInfoGroupBox.ResumeLayout(false);
            _textInfoGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Container for non-visual components. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label _textFontLabel;

        private System.Windows.Forms.TextBox _textFontTextBox;

        private System.Windows.Forms.Button _textFontButton;

        private System.Windows.Forms.Label _textColorLabel;

        private ColorButton _textTextColorButton;

        /// <summary>
        /// The anti-alias check box. Its CheckedChanged handler writes AntiAlias.
        /// </summary>
        private System.Windows.Forms.CheckBox _textAntiAliasLabel;

        private System.Windows.Forms.Label _textPositionLabel;

        private EnumEditorComboBox _textPositionComboBox;

        private System.Windows.Forms.Label _alignmentLabel;

        private EnumEditorComboBox _alignmentComboBox;

        private EnumEditorComboBox _textLineAlignmentComboBox;

        private System.Windows.Forms.GroupBox _textInfoGroupBox;

        private System.Windows.Forms.GroupBox _alignmentGroupBox;

        private System.Windows.Forms.Label _lineAlignmentLabel;

        private System.Windows.Forms.GroupBox _positionGroupBox;

        private ColorButton _textBackColorButton;

        private System.Windows.Forms.Label _backColorLabel;

        /// <summary>
        /// Offset editor, with its Maximum set to 256 in InitializeComponent.
        /// </summary>
        private IntegerUpDown _textOffsetNumericUpDown;

        private System.Windows.Forms.Label _textOffsetLabel;

        /// <summary>
        /// Maximum size editor, also capped at 256 by InitializeComponent.
        /// </summary>
        private IntegerUpDown _textMaximumSizeNumericUpDown;

        private System.Windows.Forms.Label _textMaximumSizeLabel;

        #endregion
    }
}
