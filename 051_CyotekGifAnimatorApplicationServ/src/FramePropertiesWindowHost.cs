/*
 * Hosts a properties panel that shows and edits the selected animation frames' position, read-only
 * size, duration, disposal method, transparency and comment. When a project is attached,
 * OnProjectChanged subscribes to selection and frame-property events, and each of those events
 * routes to UpdateControls, which copies the primary selected frame's values into the controls.
 * The control change handlers write back to the frames while the IsUpdating flag is set. That flag
 * keeps the resulting frame-property events from repopulating controls the user is still editing,
 * and it keeps UpdateControls' own writes from being treated as user edits. OnResize stacks the
 * four group boxes vertically and gives the comment box the remaining height.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Drawing;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;
using FlowLayoutPanel = Cyotek.Windows.Forms.FlowLayoutPanel;
using GroupBox = Cyotek.Windows.Forms.GroupBox;
using TextBox = System.Windows.Forms.TextBox;

#endregion

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class FramePropertiesWindowHost : AnimatorWindowHost
  {
    #region Instance Fields

    private IContainer _components;

    private GroupBox _frameGroupBox;

    private Label _heightLabel;

    private IntegerUpDown _topUpDown;

    private Label _leftLabel;

    private IntegerUpDown _leftUpDown;

    private IntegerUpDown _timeUpDown;

    private Label _timingLabel;

    private GroupBox _timingsGroupBox;

    private GroupBox _transparencyGroupBox;

    /// <summary>
    /// Item positions map one-to-one onto GifDisposalMethod values 0 to 3, so the selected index is
    /// cast directly to and from the enum.
    /// </summary>
    private ImageComboBox _transparencyImageComboBox;

    private Label _transparencyLabel;

    private ColorButton _transparentColorSelection;

    private CheckBox _transparentFlagCheckbox;

    private Label _transparentLabel;

    private GroupBox _commentGroupBox;

    private TextBox _commentTextBox;

    private FlowLayoutPanel _dimensionsPanel;

    private Label _widthLabel;

    private TextBox _widthTextBox;

    private Label _topLabel;

    private TextBox _heightTextBox;

    #endregion Instance Fields

    #region Constructors

    public FramePropertiesWindowHost()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Replaces the designer captions with translated text; the dimension, timing and combo box
    /// values are data rather than captions and are not translated.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      TranslationServices.T(_timingsGroupBox, "FrameProperties.Timing");
      TranslationServices.T(_timingLabel, "FrameProperties.TimeUnits");
      TranslationServices.T(_transparencyGroupBox, "FrameProperties.Transparency");
      TranslationServices.T(_transparencyLabel, "FrameProperties.DisposalMethod");
      TranslationServices.T(_transparentFlagCheckbox, "FrameProperties.TransparentFlag");
      TranslationServices.T(_transparentLabel, "FrameProperties.TransparentColor");
      TranslationServices.T(_frameGroupBox, "FrameProperties.Frame");
      TranslationServices.T(_leftLabel, "FrameProperties.Left");
      TranslationServices.T(_commentGroupBox, "FrameProperties.Comment");

      TranslationServices.T(_topLabel, "FrameProperties.Top");
      TranslationServices.T(_widthLabel, "FrameProperties.Width");
      TranslationServices.T(_heightLabel, "FrameProperties.Height");
    }

    /// <summary>
    /// Attaches handlers to the new document; OnProjectChanging removes the same three handlers
    /// from whatever Document refers to at that point, so both methods must subscribe and
    /// unsubscribe the same set.
    /// </summary>
    protected override void OnProjectChanged()
    {
      IAnimationDocument document;

      document = this.Document;

      // UpdateControls may later narrow this further, disabling the panel when the document has no
      // selected frame.
      this.Enabled = document != null;

      if (document != null)
      {
        document.SelectedFrames.CollectionChanged += this.HandleSelectedFramesCollectionChanged;
        document.Animation.Frames.ItemPropertyChanged += this.HandleAnimationFramesItemPropertyChanged;
        document.SelectedFrameChanged += this.HandleSelectedFrameChanged;
        this.UpdateControls();
      }

      base.OnProjectChanged();
    }

    protected override void OnProjectChanging()
    {
      IAnimationDocument document;

      document = this.Document;

      if (document != null)
      {
        document.SelectedFrames.CollectionChanged -= this.HandleSelectedFramesCollectionChanged;
        document.Animation.Frames.ItemPropertyChanged -= this.HandleAnimationFramesItemPropertyChanged;
        document.SelectedFrameChanged -= this.HandleSelectedFrameChanged;
      }

      base.OnProjectChanging();
    }

    /// <summary>
    /// Lays out top to bottom from the padded origin, advancing y by each box's height plus its
    /// bottom margin.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      try
      {
        Padding padding;
        Size clientSize;
        int x, y, width;

        padding = this.Padding;
        x = padding.Left;
        y = padding.Top;
        clientSize = this.ClientSize;
        width = clientSize.Width - padding.Horizontal;

        // Height is passed as -1 but ignored because BoundsSpecified omits Height, so only
        // position and width change.
        _frameGroupBox.SetBounds(x, y, width, -1, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
        // The auto-sized flow panel is resized first so it rewraps and reports its new height
        // before the group box is fitted to it.
        _dimensionsPanel.Width = _frameGroupBox.DisplayRectangle.Width;
        // Group box chrome plus panel height, e.g. 129 total minus a 110 display area gives 19 of
        // chrome, plus a 52 panel yields 71.
        _frameGroupBox.Height = _frameGroupBox.Height - _frameGroupBox.DisplayRectangle.Height + _dimensionsPanel.Height;

        y += _frameGroupBox.Height + _frameGroupBox.Margin.Bottom;

        _timingsGroupBox.SetBounds(x, y, width, -1, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
        y += _timingsGroupBox.Height + _timingsGroupBox.Margin.Bottom;

        _transparencyGroupBox.SetBounds(x, y, width, -1, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
        y += _transparencyGroupBox.Height + _transparencyGroupBox.Margin.Bottom;

        // The comment box takes what is left, e.g. 586 client height, y of 300 and bottom padding
        // 3 give 283, but never less than 40.
        _commentGroupBox.SetBounds(x, y, width, Math.Max(40, this.ClientSize.Height - (y + padding.Bottom)));
        _commentTextBox.Bounds = _commentGroupBox.DisplayRectangle;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Text editor actions are accepted so the comment text box can take part in editing commands.
    /// </summary>
    protected override bool SupportsAction(ApplicationAction action)
    {
      return action.IsTextEditorAction() || base.SupportsAction(action);
    }

    private void HandleSelectedFrameChanged(object sender, EventArgs e)
    {
      this.UpdateControls();
    }

    /// <summary>
    /// Copies the comment to every selected frame; without the flag, each frame's property event
    /// would call UpdateControls and rewrite the text box mid-edit.
    /// </summary>
    private void HandleCommentTextChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating)
      {
        this.IsUpdating = true;

        foreach (IAnimationFrame frame in this.Document.SelectedFrames)
        {
          string text;

          text = _commentTextBox.Text;

          frame.Comment = text;
        }

        this.IsUpdating = false;
      }
    }

    private void HandleDisposalComboBoxSelectedIndexChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating)
      {
        // An index of -1 means no item is selected (UpdateControls sets it for out-of-range
        // disposal methods), so nothing is written.
        if (_transparencyImageComboBox.SelectedIndex != -1)
        {
          this.IsUpdating = true;

          foreach (IAnimationFrame frame in this.Document.SelectedFrames)
          {
            frame.DisposalMethod = (GifDisposalMethod) (byte) _transparencyImageComboBox.SelectedIndex;
          }

          this.IsUpdating = false;
        }
      }
    }

    /// <summary>
    /// Applies the same duration to every selected frame, under the same IsUpdating guard as the
    /// other handlers.
    /// </summary>
    private void HandleDurationUpDownValueChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating)
      {
        this.IsUpdating = true;

        foreach (IAnimationFrame frame in this.Document.SelectedFrames)
        {
          int value;

          value = _timeUpDown.Value;

          frame.Duration = value;
        }

        this.IsUpdating = false;
      }
    }

    /// <summary>
    /// Only changes to the primary selected frame refresh the panel; the call is marshalled to the
    /// UI thread when the event arrives from another thread.
    /// </summary>
    private void HandleAnimationFramesItemPropertyChanged(object sender, PropertyChangedEventArgs<IAnimationFrame> e)
    {
      IAnimationFrame frame, selectedFrame;

      frame = e.Item;
      selectedFrame = this.Document.SelectedFrame;

      if ((object) frame == (object) selectedFrame)
      {
        if (!this.IsUpdating)
        {
          if (this.InvokeRequired)
          {
            this.Invoke(new MethodInvoker(this.UpdateControls));
          }
          else
          {
            this.UpdateControls();
          }
        }
      }
    }

    /// <summary>
    /// Unlike the other handlers, location is written only to the primary selected frame, which is
    /// why UpdateControls disables the frame group during multi-selection.
    /// </summary>
    private void HandleLocationUpDownValueChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating)
      {
        if (_leftUpDown.HasValue && _topUpDown.HasValue)
        {
          this.IsUpdating = true;

          this.Document.SelectedFrame.Location = new Point(_leftUpDown.Value, _topUpDown.Value);

          this.IsUpdating = false;
        }
      }
    }

    /// <summary>
    /// Saves and restores the caller's IsUpdating value rather than clearing it, so a refresh
    /// triggered while a handler is writing does not end that handler's guard early.
    /// </summary>
    private void UpdateControls()
    {
      IAnimation animation;

      animation = this.Animation;

      if (animation != null)
      {
        IAnimationDocument document;
        IAnimationFrame frame;
        bool isUpdating;

        document = this.Document;

        isUpdating = this.IsUpdating;
        this.IsUpdating = true;

        frame = document.SelectedFrame;

        // When there is no selected frame the panel is disabled, and the controls keep their
        // previous values.
        this.Enabled = frame != null;

        if (frame != null)
        {
          bool multiSelection;
          Size size;
          int disposalMethod;

          multiSelection = document.SelectedFrames.Count > 1;

          size = frame.Size;

          _widthTextBox.Text = size.Width.ToString(CultureInfo.InvariantCulture);
          _heightTextBox.Text = size.Height.ToString(CultureInfo.InvariantCulture);

          // The largest offset that keeps the frame inside the animation, e.g. 200 wide with a 150
          // frame gives 50, while a 250 frame clamps to 0 and the up-down becomes read-only.
          int left = Math.Max(0, animation.Size.Width - frame.Width);
          int top = Math.Max(0, animation.Size.Height - frame.Height);

          _leftUpDown.Maximum = left;
          _leftUpDown.ReadOnly = left < 1;
          _leftUpDown.SetUnsafeValue(frame.Location.X, true);

          _topUpDown.Maximum = top;
          _topUpDown.ReadOnly = top < 1;
          _topUpDown.SetUnsafeValue(frame.Location.Y, true);

          _timeUpDown.Value = frame.Duration;

          disposalMethod = (int) frame.DisposalMethod;

          // Only values 0 to 3 have combo items; anything else clears the selection.
          if (disposalMethod >= 0 && disposalMethod <= 3)
          {
            _transparencyImageComboBox.SelectedIndex = disposalMethod;
          }
          else
          {
            _transparencyImageComboBox.SelectedIndex = -1;
          }

          _transparentFlagCheckbox.Checked = frame.IsTransparent;

          _transparentColorSelection.Color = frame.TransparentColor.ToColor();

          _commentTextBox.Text = frame.Comment;

          // Location edits go to a single frame, so the group is disabled when more than one frame
          // is selected.
          _frameGroupBox.Enabled = !multiSelection;
        }

        this.IsUpdating = isUpdating;
      }
    }

    private void HandleSelectedFramesCollectionChanged(object sender, ObservableCollectionChangedEventArgs<IAnimationFrame> e)
    {
      this.UpdateControls();
    }

    /// <summary>
    /// The colour label and button follow the checkbox even during UpdateControls, so they also
    /// track programmatic changes; frames are written only when the change is not a refresh.
    /// </summary>
    private void HandleTransparentFlagCheckboxCheckedChanged(object sender, EventArgs e)
    {
      bool isTransparent;

      isTransparent = _transparentFlagCheckbox.Checked;

      _transparentLabel.Enabled = isTransparent;
      _transparentColorSelection.Enabled = isTransparent;

      if (!this.IsUpdating)
      {
        this.IsUpdating = true;

        foreach (IAnimationFrame frame in this.Document.SelectedFrames)
        {
          frame.IsTransparent = _transparentFlagCheckbox.Checked;
        }

        this.IsUpdating = false;
      }
    }

    /// <summary>
    /// Releases the component container when it exists, then defers to the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and positions the controls and wires their events; the captions set here serve until
    /// OnLoad translates them.
    /// </summary>
    private void InitializeComponent()
    {
      this._dimensionsPanel = new FlowLayoutPanel();
      this._leftLabel = new Label();
      this._leftUpDown = new IntegerUpDown();
      this._topLabel = new Label();
      this._topUpDown = new IntegerUpDown();
      this._widthLabel = new Label();
      this._widthTextBox = new TextBox();
      this._heightLabel = new Label();
      this._heightTextBox = new TextBox();
      this._commentGroupBox = new GroupBox();
      this._commentTextBox = new TextBox();
      this._transparencyGroupBox = new GroupBox();
      this._transparentLabel = new Label();
      this._transparentColorSelection = new ColorButton();
      this._transparentFlagCheckbox = new CheckBox();
      this._transparencyImageComboBox = new ImageComboBox();
      this._transparencyLabel = new Label();
      this._timingsGroupBox = new GroupBox();
      this._timeUpDown = new IntegerUpDown();
      this._timingLabel = new Label();
      this._frameGroupBox = new GroupBox();
      this._dimensionsPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._leftUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._topUpDown)).BeginInit();
      this._commentGroupBox.SuspendLayout();
      this._transparencyGroupBox.SuspendLayout();
      this._timingsGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._timeUpDown)).BeginInit();
      this._frameGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // _dimensionsPanel
      // 
      this._dimensionsPanel.AutoSize = true;
      this._dimensionsPanel.Controls.Add(this._leftLabel);
      this._dimensionsPanel.Controls.Add(this._leftUpDown);
      this._dimensionsPanel.Controls.Add(this._topLabel);
      this._dimensionsPanel.Controls.Add(this._topUpDown);
      this._dimensionsPanel.Controls.Add(this._widthLabel);
      this._dimensionsPanel.Controls.Add(this._widthTextBox);
      this._dimensionsPanel.Controls.Add(this._heightLabel);
      this._dimensionsPanel.Controls.Add(this._heightTextBox);
      this._dimensionsPanel.Location = new Point(6, 19);
      this._dimensionsPanel.Name = "_dimensionsPanel";
      this._dimensionsPanel.Size = new Size(360, 52);
      this._dimensionsPanel.TabIndex = 0;
      // 
      // _leftLabel
      // 
      this._leftLabel.AutoSize = true;
      this._leftLabel.Location = new Point(3, 4);
      this._leftLabel.Name = "_leftLabel";
      this._leftLabel.Size = new Size(28, 13);
      this._leftLabel.TabIndex = 0;
      this._leftLabel.Text = "Left";
      // 
      // _leftUpDown
      // 
      this._dimensionsPanel.SetFlowBreak(this._leftUpDown, FlowBreak.After);
      this._leftUpDown.Location = new Point(47, 3);
      this._leftUpDown.Name = "_leftUpDown";
      this._leftUpDown.Size = new Size(58, 20);
      this._leftUpDown.TabIndex = 1;
      this._leftUpDown.ValueChanged += new EventHandler(this.HandleLocationUpDownValueChanged);
      // 
      // _topLabel
      // 
      this._topLabel.AutoSize = true;
      this._topLabel.Location = new Point(114, 4);
      this._topLabel.Name = "_topLabel";
      this._topLabel.Size = new Size(29, 13);
      this._topLabel.TabIndex = 2;
      this._topLabel.Text = "Top";
      // 
      // _topUpDown
      // 
      this._dimensionsPanel.SetFlowBreak(this._topUpDown, FlowBreak.After);
      this._topUpDown.Location = new Point(158, 3);
      this._topUpDown.Name = "_topUpDown";
      this._topUpDown.Size = new Size(58, 20);
      this._topUpDown.TabIndex = 3;
      this._topUpDown.ValueChanged += new EventHandler(this.HandleLocationUpDownValueChanged);
      // 
      // _widthLabel
      // 
      this._widthLabel.AutoSize = true;
      this._widthLabel.Location = new Point(3, 31);
      this._widthLabel.Name = "_widthLabel";
      this._widthLabel.Size = new Size(38, 13);
      this._widthLabel.TabIndex = 4;
      this._widthLabel.Text = "Width";
      // 
      // _widthTextBox
      // 
      this._widthTextBox.Location = new Point(47, 29);
      this._widthTextBox.Name = "_widthTextBox";
      this._widthTextBox.ReadOnly = true;
      this._widthTextBox.Size = new Size(58, 20);
      this._widthTextBox.TabIndex = 5;
      // 
      // _heightLabel
      // 
      this._heightLabel.AutoSize = true;
      this._heightLabel.Location = new Point(114, 31);
      this._heightLabel.Name = "_heightLabel";
      this._heightLabel.Size = new Size(41, 13);
      this._heightLabel.TabIndex = 6;
      this._heightLabel.Text = "Height";
      // 
      // _heightTextBox
      // 
      this._heightTextBox.Location = new Point(158, 29);
      this._heightTextBox.Name = "_heightTextBox";
      this._heightTextBox.ReadOnly = true;
      this._heightTextBox.Size = new Size(58, 20);
      this._heightTextBox.TabIndex = 7;
      // 
      // _commentGroupBox
      // 
      this._commentGroupBox.Controls.Add(this._commentTextBox);
      this._commentGroupBox.Location = new Point(3, 324);
      this._commentGroupBox.Name = "_commentGroupBox";
      this._commentGroupBox.Size = new Size(220, 74);
      this._commentGroupBox.TabIndex = 3;
      this._commentGroupBox.TabStop = false;
      this._commentGroupBox.Text = "Comment";
      // 
      // _commentTextBox
      // 
      this._commentTextBox.AcceptsReturn = true;
      this._commentTextBox.Location = new Point(6, 19);
      this._commentTextBox.Multiline = true;
      this._commentTextBox.Name = "_commentTextBox";
      this._commentTextBox.ScrollBars = ScrollBars.Vertical;
      this._commentTextBox.Size = new Size(208, 46);
      this._commentTextBox.TabIndex = 0;
      this._commentTextBox.TextChanged += new EventHandler(this.HandleCommentTextChanged);
      // 
      // _transparencyGroupBox
      // 
      this._transparencyGroupBox.Controls.Add(this._transparentLabel);
      this._transparencyGroupBox.Controls.Add(this._transparentColorSelection);
      this._transparencyGroupBox.Controls.Add(this._transparentFlagCheckbox);
      this._transparencyGroupBox.Controls.Add(this._transparencyImageComboBox);
      this._transparencyGroupBox.Controls.Add(this._transparencyLabel);
      this._transparencyGroupBox.Location = new Point(0, 178);
      this._transparencyGroupBox.Name = "_transparencyGroupBox";
      this._transparencyGroupBox.Size = new Size(372, 125);
      this._transparencyGroupBox.TabIndex = 2;
      this._transparencyGroupBox.TabStop = false;
      this._transparencyGroupBox.Text = "Transparency";
      // 
      // _transparentLabel
      // 
      this._transparentLabel.AutoSize = true;
      this._transparentLabel.Enabled = false;
      this._transparentLabel.Location = new Point(25, 94);
      this._transparentLabel.Name = "_transparentLabel";
      this._transparentLabel.Size = new Size(34, 13);
      this._transparentLabel.TabIndex = 3;
      this._transparentLabel.Text = "Color";
      // 
      // _transparentColorSelection
      // 
      this._transparentColorSelection.DialogTitle = null;
      this._transparentColorSelection.DisplayText = "Empty";
      this._transparentColorSelection.Enabled = false;
      this._transparentColorSelection.IgnoreAlphaChannel = true;
      this._transparentColorSelection.Location = new Point(65, 89);
      this._transparentColorSelection.Name = "_transparentColorSelection";
      this._transparentColorSelection.Size = new Size(88, 23);
      this._transparentColorSelection.TabIndex = 4;
      this._transparentColorSelection.UseVisualStyleBackColor = true;
      this._transparentColorSelection.SelectingColor += new CancelEventHandler(this.HandleColorSelectionColorSelecting);
      // 
      // _transparentFlagCheckbox
      // 
      this._transparentFlagCheckbox.AutoSize = true;
      this._transparentFlagCheckbox.Location = new Point(6, 66);
      this._transparentFlagCheckbox.Name = "_transparentFlagCheckbox";
      this._transparentFlagCheckbox.Size = new Size(91, 17);
      this._transparentFlagCheckbox.TabIndex = 2;
      this._transparentFlagCheckbox.Text = "Transparent flag";
      this._transparentFlagCheckbox.UseVisualStyleBackColor = true;
      this._transparentFlagCheckbox.CheckedChanged += new EventHandler(this.HandleTransparentFlagCheckboxCheckedChanged);
      // 
      // _transparencyImageComboBox
      // 
      this._transparencyImageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this._transparencyImageComboBox.FormattingEnabled = true;
      this._transparencyImageComboBox.ItemHeight = 17;
      this._transparencyImageComboBox.Items.AddRange(new object[]
      {
        "None",
        "Leave",
        "Restore background",
        "Restore previous"
      });
      this._transparencyImageComboBox.Location = new Point(6, 37);
      this._transparencyImageComboBox.Name = "_transparencyImageComboBox";
      this._transparencyImageComboBox.Size = new Size(134, 23);
      this._transparencyImageComboBox.TabIndex = 1;
      this._transparencyImageComboBox.SelectedIndexChanged += new EventHandler(this.HandleDisposalComboBoxSelectedIndexChanged);
      // 
      // _transparencyLabel
      // 
      this._transparencyLabel.AutoSize = true;
      this._transparencyLabel.Location = new Point(3, 21);
      this._transparencyLabel.Name = "_transparencyLabel";
      this._transparencyLabel.Size = new Size(85, 13);
      this._transparencyLabel.TabIndex = 0;
      this._transparencyLabel.Text = "Disposal method";
      // 
      // _timingsGroupBox
      // 
      this._timingsGroupBox.Controls.Add(this._timeUpDown);
      this._timingsGroupBox.Controls.Add(this._timingLabel);
      this._timingsGroupBox.Location = new Point(0, 129);
      this._timingsGroupBox.Name = "_timingsGroupBox";
      this._timingsGroupBox.Size = new Size(372, 49);
      this._timingsGroupBox.TabIndex = 1;
      this._timingsGroupBox.TabStop = false;
      this._timingsGroupBox.Text = "Timings";
      // 
      // _timeUpDown
      // 
      this._timeUpDown.Location = new Point(82, 19);
      this._timeUpDown.Maximum = int.MaxValue;
      this._timeUpDown.Name = "_timeUpDown";
      this._timeUpDown.Size = new Size(58, 20);
      this._timeUpDown.TabIndex = 1;
      this._timeUpDown.ValueChanged += new EventHandler(this.HandleDurationUpDownValueChanged);
      // 
      // _timingLabel
      // 
      this._timingLabel.AutoSize = true;
      this._timingLabel.Location = new Point(6, 21);
      this._timingLabel.Name = "_timingLabel";
      this._timingLabel.Size = new Size(72, 13);
      this._timingLabel.TabIndex = 0;
      this._timingLabel.Text = "Time (1/100 sec)";
      // 
      // _frameGroupBox
      // 
      this._frameGroupBox.Controls.Add(this._dimensionsPanel);
      this._frameGroupBox.Location = new Point(0, 0);
      this._frameGroupBox.Name = "_frameGroupBox";
      this._frameGroupBox.Size = new Size(372, 129);
      this._frameGroupBox.TabIndex = 0;
      this._frameGroupBox.TabStop = false;
      this._frameGroupBox.Text = "Frame";
      // 
      // FramePropertiesWindowHost
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScroll = true;
      this.ClientSize = new Size(521, 586);
      this.Controls.Add(this._commentGroupBox);
      this.Controls.Add(this._transparencyGroupBox);
      this.Controls.Add(this._timingsGroupBox);
      this.Controls.Add(this._frameGroupBox);
      this.Name = "FramePropertiesWindowHost";
      this.Padding = new Padding(3);
      this._dimensionsPanel.ResumeLayout(false);
      this._dimensionsPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._leftUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._topUpDown)).EndInit();
      this._commentGroupBox.ResumeLayout(false);
      this._commentGroupBox.PerformLayout();
      this._transparencyGroupBox.ResumeLayout(false);
      this._transparencyGroupBox.PerformLayout();
      this._timingsGroupBox.ResumeLayout(false);
      this._timingsGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._timeUpDown)).EndInit();
      this._frameGroupBox.ResumeLayout(false);
      this._frameGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Replaces the colour button's own picker with a transparency dialog over all selected frames,
    /// after checking that they can share one transparent palette index.
    /// </summary>
    private void HandleColorSelectionColorSelecting(object sender, CancelEventArgs e)
    {
      IAnimationDocument document;
      IAnimation animation;
      IAnimationFrame[] frames;
      AnimationFrameState state;
      Cyotek.GifAnimator.Windows.Forms.EditFrameTransparencyDialog dialog;

      // Always cancels, so the button's built-in colour selection never runs, whichever branch
      // follows.
      e.Cancel = true;

      document = this.Document;
      animation = this.Animation;
      frames = document.SelectedFrames.ToArray();
      // Combines flags across all selected frames, so a single mismatched frame sets
      // DifferentPalettes or both palette kinds.
      state = AnimationFrameExtensions.GetState(frames);

      if ((state & AnimationFrameState.DifferentPalettes) != 0)
      {
        MessageWindow.Warn("The selected frames do not share the same palette.", "Transparency");
        return;
      }

      if ((state & AnimationFrameState.Indexed) == 0)
      {
        MessageWindow.Warn("The selected frames are not indexed images.", "Transparency");
        return;
      }

      if ((state & AnimationFrameState.LocalPalette) != 0 && (state & AnimationFrameState.GlobalPalette) != 0)
      {
        MessageWindow.Warn("The selected frames use a mixture of global and local palettes.", "Transparency");
        return;
      }

      dialog = new Cyotek.GifAnimator.Windows.Forms.EditFrameTransparencyDialog(animation, frames, (IGifAnimatorSettings) this.Settings);

      try
      {
        // Frames change only when the dialog is accepted with a real index and a non-empty colour;
        // the button colour is set directly because the IsUpdating guard suppresses the refresh.
        if (dialog.Run() && dialog.TransparencyIndex != -1 && !dialog.Color.IsEmpty)
        {
          _transparentColorSelection.Color = dialog.Color;
          this.IsUpdating = true;

          foreach (IAnimationFrame frame in document.SelectedFrames)
          {
            frame.IsTransparent = true;
            // Each frame is marked transparent as well, so choosing a colour also turns the flag
            // on for frames that had it off.
            frame.TransparentColorIndex = dialog.TransparencyIndex;
          }

          this.IsUpdating = false;
        }
      }
      finally
      {
        if (dialog != null)
        {
          dialog.Dispose();
        }
      }
    }
    #endregion Methods
  }
}
