/*
 * Shows and edits the properties of the current animation in a docked window: its size, frame
 * count, background palette colour, repeat mode with loop count, and comment. When the project
 * changes, OnProjectChanged subscribes to the animation's frame and property events and fills the
 * controls. OnProjectChanging removes those subscriptions. The shared IsUpdating flag stops
 * control events raised while the window fills itself from writing values back to the animation.
 * It also stops animation events raised by the window's own edits from refreshing the controls.
 * Edits from the user flow the other way, from control events through the handlers into IAnimation
 * setters.
 */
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

namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// Hosts the user control displaying animation properties
  /// </summary>
  public class AnimationPropertiesWindowHost : AnimatorWindowHost
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Holds a flow panel whose height decides this group box's height in OnResize.
    /// </summary>
    private Cyotek.Windows.Forms.GroupBox DimentionsGroupBox;

    private Cyotek.Windows.Forms.GroupBox LoopingGroupBox;

    private System.Windows.Forms.Label FrameCountLabel;

    /// <summary>
    /// Read-only; it is rewritten whenever the frame collection changes.
    /// </summary>
    private System.Windows.Forms.TextBox FrameCountTextBox;

    private System.Windows.Forms.CheckBox InfiniteLoopCheckBox;

    /// <summary>
    /// Used only when repeat is on and infinite looping is off; its value becomes LoopCount in
    /// counter mode.
    /// </summary>
    private Cyotek.Windows.Forms.IntegerUpDown LoopCountSpinner;

    private System.Windows.Forms.Label LoopsLabel;

    private System.Windows.Forms.CheckBox RepeatAnimationCheckBox;

    private Cyotek.Windows.Forms.GroupBox CommentGroupBox;

    private System.Windows.Forms.TextBox CommentTextBox;

    private Cyotek.Windows.Forms.GroupBox ColorsGroupBox;

    private System.Windows.Forms.Label BackColorLabel;

    private Cyotek.Windows.Forms.ColorButton BackColorButton;

    private System.Windows.Forms.Button ResizeAnimationButton;

    private Cyotek.Windows.Forms.FlowLayoutPanel DimentionsFlowLayoutPanel;

    private System.Windows.Forms.Label WidthLabel;

    /// <summary>
    /// Its minimum is pinned to the current animation width by SetMaximumImageSize, so the spinner
    /// can only grow the animation.
    /// </summary>
    private Cyotek.Windows.Forms.IntegerUpDown MaximumWidthSpinner;

    private System.Windows.Forms.Label HeightLabel;

    private Cyotek.Windows.Forms.IntegerUpDown MaximumHeightSpinner;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimationPropertiesWindowHost"/> class.
    /// </summary>
    public AnimationPropertiesWindowHost()
    {
      // Builds every child control and wires the event handlers before any animation is attached.
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    /// <inheritdoc />
    protected override void Attach(IWindowComponent window)
    {
      base.Attach(window);

      // The button was created with UseVisualStyleBackColor false, so this BackColor is what it
      // draws with.
      this.ResizeAnimationButton.BackColor = SystemColors.Control;
    }

    /// <inheritdoc />
    protected override void OnProjectChanged()
    {
      IAnimation animation;

      animation = this.Animation;
      // With no animation, the whole window is disabled and none of the controls are refreshed.
      this.Enabled = animation != null;

      if (animation != null)
      {
        bool wasUpdating;

        // The previous flag value is kept so this method restores it instead of forcing false,
        // which allows it to be called while an outer update is already running.
        wasUpdating = this.IsUpdating;
        this.IsUpdating = true;
        // These subscriptions pair with the removals in OnProjectChanging. Without that pairing,
        // each project change would add another handler.
        animation.Frames.CollectionChanged += this.Frames_CollectionChanged;
        animation.PropertyChanged += this.Animation_PropertyChanged;
        this.SetMaximumImageSize();
        this.FrameCountTextBox.Text = animation.Frames.Count.ToString(CultureInfo.InvariantCulture);
        this.RepeatAnimationCheckBox.Checked = animation.RepeatMode != AnimationRepeatMode.None;
        // A stored loop count of 0 or less shows as 1 in the spinner. For example, LoopCount 0
        // displays 1, and that 1 is written back only if the user later picks counter mode.
        this.LoopCountSpinner.Value = Math.Max(1, animation.LoopCount);
        this.InfiniteLoopCheckBox.Checked = animation.RepeatMode == AnimationRepeatMode.Infinite;
        this.CommentTextBox.Text = animation.Comment;
        this.UpdateColors();
        this.IsUpdating = wasUpdating;
      }

      base.OnProjectChanged();
    }

    /// <inheritdoc />
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Runs after base.OnLoad, so these translated captions replace the text assigned in
      // InitializeComponent.
      TranslationServices.T(this.DimentionsGroupBox, ResourceStringLookup.GetDecodedString(15721));
      TranslationServices.T(this.WidthLabel, ResourceStringLookup.GetDecodedString(8442), 'd');
      TranslationServices.T(this.HeightLabel, ResourceStringLookup.GetDecodedString(9748), 'g');
      TranslationServices.T(this.FrameCountLabel, ResourceStringLookup.GetDecodedString(9821));
      TranslationServices.T(this.ColorsGroupBox, ResourceStringLookup.GetDecodedString(9870), 'b');
      TranslationServices.T(this.BackColorLabel, ResourceStringLookup.GetDecodedString(8405));
      TranslationServices.T(this.LoopingGroupBox, ResourceStringLookup.GetDecodedString(15845));
      TranslationServices.T(this.RepeatAnimationCheckBox, ResourceStringLookup.GetDecodedString(15845), 'l');
      TranslationServices.T(this.LoopsLabel, ResourceStringLookup.GetDecodedString(8208), 'r');
      TranslationServices.T(this.InfiniteLoopCheckBox, ResourceStringLookup.GetDecodedString(8354), 'i');
      TranslationServices.T(this.CommentGroupBox, ResourceStringLookup.GetDecodedString(8702));
    }

    /// <inheritdoc />
    protected override void OnProjectChanging()
    {
      IAnimation animation;

      // The base call comes first and the animation is read afterwards, so the handlers are
      // removed from whatever this.Animation returns at that point.
      base.OnProjectChanging();

      animation = this.Animation;
      if (animation != null)
      {
        animation.Frames.CollectionChanged -= this.Frames_CollectionChanged;
        animation.PropertyChanged -= this.Animation_PropertyChanged;
      }
    }

    /// <summary>
    /// Raises the <see cref="Control.Resize"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      int usableWidth, buttonTop, height;
      Size clientSize;

      base.OnResize(e);

      try
      {
        Padding clientPadding;

        clientPadding = this.Padding;
        clientSize = this.ClientSize;

        // Stacks the four group boxes vertically at full usable width, each below the previous one
        // plus its bottom margin. For example, a 252-pixel-wide client with padding 3 gives a
        // usable width of 246.
        usableWidth = clientSize.Width - clientPadding.Horizontal;
        buttonTop = clientPadding.Top;

        // The height of -1 is ignored because only Location and Width are specified, so each box
        // keeps its own height.
        this.DimentionsGroupBox.SetBounds(clientPadding.Left, buttonTop, usableWidth, -1, BoundsSpecified.Location | BoundsSpecified.Width);
        this.DimentionsFlowLayoutPanel.Width = this.DimentionsGroupBox.DisplayRectangle.Width;
        // The group box height becomes its border and caption overhead plus the auto-sized flow
        // panel's height, so it wraps the panel exactly.
        this.DimentionsGroupBox.Height = this.DimentionsGroupBox.Height - this.DimentionsGroupBox.DisplayRectangle.Height + this.DimentionsFlowLayoutPanel.Height;

        buttonTop += this.DimentionsGroupBox.Height + this.DimentionsGroupBox.Margin.Bottom;
        this.ColorsGroupBox.SetBounds(clientPadding.Left, buttonTop, usableWidth, -1, BoundsSpecified.Location | BoundsSpecified.Width);

        buttonTop += this.ColorsGroupBox.Height + this.ColorsGroupBox.Margin.Bottom;
        this.LoopingGroupBox.SetBounds(clientPadding.Left, buttonTop, usableWidth, -1, BoundsSpecified.Location | BoundsSpecified.Width);

        buttonTop += this.LoopingGroupBox.Height + this.LoopingGroupBox.Margin.Bottom;
        // The comment box takes whatever height remains, but never less than 40. For example, a
        // client height of 333 with the box starting at 280 gives 333 - (280 + 3) = 50. A shorter
        // client gets 40, and AutoScroll lets the extra be scrolled.
        height = clientSize.Height - (buttonTop + clientPadding.Bottom);
        this.CommentGroupBox.SetBounds(clientPadding.Left, buttonTop, usableWidth, Math.Max(40, height));

        // auto fit comment text
        this.CommentTextBox.Bounds = this.CommentGroupBox.DisplayRectangle;
      }
      catch
      {
      }
    }

    /// <inheritdoc />
    protected override bool SupportsAction(ApplicationAction action)
    {
      // Accepts text-editing actions in addition to those the base supports, so edits in the
      // comment box can be handled here.
      return action.IsTextEditorAction() || base.SupportsAction(action);
    }

    /// <summary>
    /// Handles the PropertyChanged event of the Animation control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
    private void Animation_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Property changes can be raised off the UI thread; the call is replayed on the UI thread
      // with the same arguments.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, PropertyChangedEventArgs>(this.Animation_PropertyChanged), sender, e);
      }
      else
      {
        // Any property change reloads both the size spinners and the colour button, whatever
        // property name is given. The guard skips this when the change came from this window's own
        // edits.
        if (!this.IsUpdating)
        {
          this.IsUpdating = true;
          this.SetMaximumImageSize();
          this.UpdateColors();
          this.IsUpdating = false;
        }
      }
    }

    /// <summary>
    /// Handles the ColorChanged event of the BackColorButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void BackColorButton_ColorChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating)
      {
        IAnimation animation;

        animation = this.Animation;

        // The flag is set around the write so that a PropertyChanged raised by the assignment does
        // not reload the button it came from.
        this.IsUpdating = true;

        // The chosen colour is stored as its position in the animation palette, not as a colour
        // value.
        animation.BackgroundColorIndex = animation.Palette.IndexOf(this.BackColorButton.Color);

        this.IsUpdating = false;
      }
    }

    /// <summary>
    /// Handles the SelectingColor event of the BackColorButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
    private void BackColorButton_SelectingColor(object sender, CancelEventArgs e)
    {
      // Cancelling replaces the button's built-in picker, so the choice is limited to colours in
      // the animation's palette.
      e.Cancel = true;

      using (ViewColorPaletteDialog viewColorPaletteDialog = new ChooseColorFromPaletteDialog(this.Animation.Palette)
      {
        Text = this.Application.GetLocalizedString(ResourceStringLookup.GetDecodedString(8817)),
        Color = this.BackColorButton.Color
      })
      {
        // The button changes only when the dialog is accepted; dismissing it leaves the current
        // colour.
        if (viewColorPaletteDialog.Run())
        {
          this.BackColorButton.Color = viewColorPaletteDialog.Color;
        }
      }
    }

    /// <summary>
    /// Handles the TextChanged event of the CommentTextBox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void CommentTextBox_TextChanged(object sender, EventArgs e)
    {
      if (!this.IsUpdating)
      {
        // Each text change is written immediately. The guard keeps the text loaded in
        // OnProjectChanged from being written straight back.
        this.Animation.Comment = this.CommentTextBox.Text;
      }
    }

    /// <summary>
    /// Handles the CollectionChanged event of the animation frames.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ObservableCollectionChangedEventArgs{IAnimationFrame}"/> instance containing the event data.</param>
    private void Frames_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<IAnimationFrame> e)
    {
      // Only the frame count is refreshed here; the count is formatted with the invariant culture,
      // as when the project is loaded.
      this.FrameCountTextBox.Text = this.Animation.Frames.Count.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Handles the CheckedChanged event of the RepeatAnimationCheckBox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void RepeatAnimationCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // The enabled states are refreshed before the guarded write, so they follow the checkboxes
      // even while the window is loading values.
      this.UpdateLoopControls();
      this.UpdateRepeatMode();
    }

    /// <summary>
    /// Handles the ValueChanged event of the LoopCountSpinner control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void LoopCountSpinner_ValueChanged(object sender, EventArgs e)
    {
      // Runs the same two steps as the checkbox handlers, so a new count reaches the animation
      // only in counter mode.
      this.UpdateLoopControls();
      this.UpdateRepeatMode();
    }

    /// <summary>
    /// Handles the ValueChanged event of the MaximumWidthSpinner and MaximumHeightSpinner controls.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void MaximumWidthSpinner_ValueChanged(object sender, EventArgs e)
    {
      // Both spinners share this handler, and the size is written only when each of them holds a
      // value.
      if (!this.IsUpdating && this.MaximumWidthSpinner.HasValue && this.MaximumHeightSpinner.HasValue)
      {
        this.Animation.Size = new Size(this.MaximumWidthSpinner.Value, this.MaximumHeightSpinner.Value);
      }
    }

    /// <summary>
    /// Handles the Click event of the ResizeAnimationButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ResizeAnimationButton_Click(object sender, EventArgs e)
    {
      Size currentSize;
      Size minimumSize;
      string message;
      IAnimation animation;

      animation = this.Animation;
      currentSize = animation.Size;
      // Compares the animation's current size with its minimum size. The message is formatted with
      // the minimum width and height first, then the current width and height.
      minimumSize = animation.GetMinimumSize();
      message = string.Format(TranslationProvider.Translate(ResourceStringLookup.GetDecodedString(8946)), minimumSize.Width, minimumSize.Height, currentSize.Width, currentSize.Height);

      // When the sizes already match, the user only gets an OK notice. Otherwise a Yes/No prompt
      // decides whether the animation shrinks to the minimum size.
      if (minimumSize == currentSize)
      {
        MessageWindow.Show(TranslationProvider.Translate(ResourceStringLookup.GetDecodedString(8836)), message, TranslationProvider.Translate(ResourceStringLookup.GetDecodedString(9055)), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else if (MessageWindow.Show(TranslationProvider.Translate(ResourceStringLookup.GetDecodedString(8983)), message, TranslationProvider.Translate(ResourceStringLookup.GetDecodedString(9055)), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        animation.Size = minimumSize;
      }
    }

    /// <summary>
    /// Updates the size spinners from the current animation size and the maximum supported size.
    /// </summary>
    private void SetMaximumImageSize()
    {
      Size size;
      Size maximumSize;

      // Each spinner ranges from the animation's current size up to the maximum Animation size.
      // For example, a 100 by 80 animation gets a width range starting at 100, a height range
      // starting at 80, and those values selected.
      maximumSize = Cyotek.Drawing.Animation.MaximumSize;
      size = this.Animation.Size;

      this.MaximumWidthSpinner.Maximum = maximumSize.Width;
      this.MaximumWidthSpinner.Minimum = size.Width;
      // Both callers set IsUpdating before calling this, so setting Value here does not write a
      // size back through MaximumWidthSpinner_ValueChanged.
      this.MaximumWidthSpinner.Value = size.Width;
      this.MaximumHeightSpinner.Maximum = maximumSize.Height;
      this.MaximumHeightSpinner.Minimum = size.Height;
      this.MaximumHeightSpinner.Value = size.Height;
    }

    /// <summary>
    /// Updates the background color.
    /// </summary>
    private void UpdateColors()
    {
      IAnimation animation;
      ArgbColorPalette palette;

      animation = this.Animation;
      palette = animation.Palette;

      // The button is enabled only when the palette exists, is not empty, and the background index
      // falls in 0 to Count - 1. An index of -1, or an empty palette, disables the button and
      // leaves its previous colour showing.
      if (palette != null && animation.Palette.Count > 0 && animation.BackgroundColorIndex.Between(0, animation.Palette.Count - 1))
      {
        this.BackColorButton.Enabled = true;
        this.BackColorButton.Color = animation.Palette[animation.BackgroundColorIndex].ToColor();
      }
      else
      {
        this.BackColorButton.Enabled = false;
      }
    }

    /// <summary>
    /// Updates the enabled state of the animation loop controls.
    /// </summary>
    private void UpdateLoopControls()
    {
      bool repeatAnimation = this.RepeatAnimationCheckBox.Checked;

      // With repeat off, all three loop controls are disabled. With repeat and infinite both on,
      // only the infinite checkbox stays enabled. With repeat on and infinite off, all three are
      // enabled.
      this.LoopsLabel.Enabled = repeatAnimation && !this.InfiniteLoopCheckBox.Checked;
      this.LoopCountSpinner.Enabled = repeatAnimation && !this.InfiniteLoopCheckBox.Checked;
      this.InfiniteLoopCheckBox.Enabled = repeatAnimation;
    }

    /// <summary>
    /// Handles the CheckedChanged event of the InfiniteLoopCheckBox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void InfiniteLoopCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // Same sequence as the other loop handlers: enabled states first, then the guarded write of
      // the repeat mode.
      this.UpdateLoopControls();
      this.UpdateRepeatMode();
    }

    /// <summary>
    /// Updates the animation based on the current selections.
    /// </summary>
    private void UpdateRepeatMode()
    {
      IAnimation animation;

      animation = this.Animation;

      // While IsUpdating is set, nothing is written, so filling the checkboxes in OnProjectChanged
      // leaves the animation unchanged.
      if (!this.IsUpdating)
      {
        if (this.RepeatAnimationCheckBox.Checked && this.InfiniteLoopCheckBox.Checked)
        {
          animation.RepeatMode = AnimationRepeatMode.Infinite;
        }
        else if (this.RepeatAnimationCheckBox.Checked && !this.InfiniteLoopCheckBox.Checked)
        {
          // LoopCount is written only in counter mode. In infinite or none mode the stored count
          // is left as it was. For example, repeat checked with a spinner value of 3 sets Counter
          // and LoopCount 3.
          animation.RepeatMode = AnimationRepeatMode.Counter;
          animation.LoopCount = this.LoopCountSpinner.Value;
        }
        else
        {
          animation.RepeatMode = AnimationRepeatMode.None;
        }
      }
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      // The container is disposed only on an explicit Dispose. The child controls are disposed by
      // the base call through the Controls collection.
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the child controls.
    /// </summary>
    private void InitializeComponent()
    {
      this.LoopingGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.InfiniteLoopCheckBox = new System.Windows.Forms.CheckBox();
      this.LoopCountSpinner = new Cyotek.Windows.Forms.IntegerUpDown();
      this.LoopsLabel = new System.Windows.Forms.Label();
      this.RepeatAnimationCheckBox = new System.Windows.Forms.CheckBox();
      this.DimentionsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.DimentionsFlowLayoutPanel = new Cyotek.Windows.Forms.FlowLayoutPanel();
      this.WidthLabel = new System.Windows.Forms.Label();
      this.MaximumWidthSpinner = new Cyotek.Windows.Forms.IntegerUpDown();
      this.HeightLabel = new System.Windows.Forms.Label();
      this.MaximumHeightSpinner = new Cyotek.Windows.Forms.IntegerUpDown();
      this.FrameCountLabel = new System.Windows.Forms.Label();
      this.FrameCountTextBox = new System.Windows.Forms.TextBox();
      this.ResizeAnimationButton = new System.Windows.Forms.Button();
      this.CommentGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.CommentTextBox = new System.Windows.Forms.TextBox();
      this.ColorsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.BackColorButton = new Cyotek.Windows.Forms.ColorButton();
      this.BackColorLabel = new System.Windows.Forms.Label();
      this.LoopingGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.LoopCountSpinner).BeginInit();
      this.DimentionsGroupBox.SuspendLayout();
      this.DimentionsFlowLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.MaximumWidthSpinner).BeginInit();
      ((System.ComponentModel.ISupportInitialize)this.MaximumHeightSpinner).BeginInit();
      this.CommentGroupBox.SuspendLayout();
      this.ColorsGroupBox.SuspendLayout();
      this.SuspendLayout();
      //
      // LoopingGroupBox
      //
      this.LoopingGroupBox.Controls.Add(this.InfiniteLoopCheckBox);
      this.LoopingGroupBox.Controls.Add(this.LoopCountSpinner);
      this.LoopingGroupBox.Controls.Add(this.LoopsLabel);
      this.LoopingGroupBox.Controls.Add(this.RepeatAnimationCheckBox);
      this.LoopingGroupBox.Location = new System.Drawing.Point(0, 171);
      this.LoopingGroupBox.Name = ResourceStringLookup.GetDecodedString(11670);
      this.LoopingGroupBox.Size = new System.Drawing.Size(243, 91);
      this.LoopingGroupBox.TabIndex = 2;
      this.LoopingGroupBox.TabStop = false;
      this.LoopingGroupBox.Text = ResourceStringLookup.GetDecodedString(11703);
      //
      // InfiniteLoopCheckBox
      //
      this.InfiniteLoopCheckBox.AutoSize = true;
      this.InfiniteLoopCheckBox.Location = new System.Drawing.Point(29, 68);
      this.InfiniteLoopCheckBox.Name = ResourceStringLookup.GetDecodedString(11686);
      this.InfiniteLoopCheckBox.Size = new System.Drawing.Size(57, 17);
      this.InfiniteLoopCheckBox.TabIndex = 3;
      this.InfiniteLoopCheckBox.Text = ResourceStringLookup.GetDecodedString(11842);
      this.InfiniteLoopCheckBox.UseVisualStyleBackColor = true;
      this.InfiniteLoopCheckBox.CheckedChanged += new System.EventHandler(this.InfiniteLoopCheckBox_CheckedChanged);
      //
      // LoopCountSpinner
      //
      this.LoopCountSpinner.Location = new System.Drawing.Point(108, 42);
      this.LoopCountSpinner.Name = ResourceStringLookup.GetDecodedString(11876);
      this.LoopCountSpinner.Size = new System.Drawing.Size(58, 20);
      this.LoopCountSpinner.TabIndex = 2;
      this.LoopCountSpinner.ValueChanged += new System.EventHandler(this.LoopCountSpinner_ValueChanged);
      //
      // LoopsLabel
      //
      this.LoopsLabel.AutoSize = true;
      this.LoopsLabel.Location = new System.Drawing.Point(26, 44);
      this.LoopsLabel.Name = ResourceStringLookup.GetDecodedString(11790);
      this.LoopsLabel.Size = new System.Drawing.Size(76, 13);
      this.LoopsLabel.TabIndex = 1;
      this.LoopsLabel.Text = ResourceStringLookup.GetDecodedString(12279);
      //
      // RepeatAnimationCheckBox
      //
      this.RepeatAnimationCheckBox.AutoSize = true;
      this.RepeatAnimationCheckBox.Location = new System.Drawing.Point(6, 19);
      this.RepeatAnimationCheckBox.Name = ResourceStringLookup.GetDecodedString(10250);
      this.RepeatAnimationCheckBox.Size = new System.Drawing.Size(64, 17);
      this.RepeatAnimationCheckBox.TabIndex = 0;
      this.RepeatAnimationCheckBox.Text = ResourceStringLookup.GetDecodedString(10827);
      this.RepeatAnimationCheckBox.UseVisualStyleBackColor = true;
      this.RepeatAnimationCheckBox.CheckedChanged += new System.EventHandler(this.RepeatAnimationCheckBox_CheckedChanged);
      //
      // DimentionsGroupBox
      //
      this.DimentionsGroupBox.Controls.Add(this.DimentionsFlowLayoutPanel);
      this.DimentionsGroupBox.Location = new System.Drawing.Point(0, 0);
      this.DimentionsGroupBox.Name = ResourceStringLookup.GetDecodedString(5477);
      this.DimentionsGroupBox.Size = new System.Drawing.Size(243, 108);
      this.DimentionsGroupBox.TabIndex = 0;
      this.DimentionsGroupBox.TabStop = false;
      this.DimentionsGroupBox.Text = ResourceStringLookup.GetDecodedString(5382);
      //
      // DimentionsFlowLayoutPanel
      //
      this.DimentionsFlowLayoutPanel.AutoSize = true;
      this.DimentionsFlowLayoutPanel.Controls.Add(this.WidthLabel);
      this.DimentionsFlowLayoutPanel.Controls.Add(this.MaximumWidthSpinner);
      this.DimentionsFlowLayoutPanel.Controls.Add(this.HeightLabel);
      this.DimentionsFlowLayoutPanel.Controls.Add(this.MaximumHeightSpinner);
      this.DimentionsFlowLayoutPanel.Controls.Add(this.ResizeAnimationButton);
      this.DimentionsFlowLayoutPanel.Controls.Add(this.FrameCountLabel);
      this.DimentionsFlowLayoutPanel.Controls.Add(this.FrameCountTextBox);
      this.DimentionsFlowLayoutPanel.Location = new System.Drawing.Point(6, 19);
      this.DimentionsFlowLayoutPanel.Name = ResourceStringLookup.GetDecodedString(5431);
      this.DimentionsFlowLayoutPanel.Size = new System.Drawing.Size(231, 81);
      this.DimentionsFlowLayoutPanel.TabIndex = 4;
      //
      // WidthLabel
      //
      this.WidthLabel.AutoSize = true;
      this.WidthLabel.Location = new System.Drawing.Point(3, 4);
      this.WidthLabel.Name = ResourceStringLookup.GetDecodedString(5619);
      this.WidthLabel.Size = new System.Drawing.Size(38, 13);
      this.WidthLabel.TabIndex = 0;
      this.WidthLabel.Text = ResourceStringLookup.GetDecodedString(5519);
      //
      // MaximumWidthSpinner
      //
      this.DimentionsFlowLayoutPanel.SetFlowBreak(this.MaximumWidthSpinner, Cyotek.Windows.Forms.FlowBreak.After);
      this.MaximumWidthSpinner.Location = new System.Drawing.Point(76, 3);
      this.MaximumWidthSpinner.Name = ResourceStringLookup.GetDecodedString(5511);
      this.MaximumWidthSpinner.Size = new System.Drawing.Size(58, 20);
      this.MaximumWidthSpinner.TabIndex = 1;
      this.MaximumWidthSpinner.ValueChanged += new System.EventHandler(this.MaximumWidthSpinner_ValueChanged);
      //
      // HeightLabel
      //
      this.HeightLabel.AutoSize = true;
      this.HeightLabel.Location = new System.Drawing.Point(3, 30);
      this.HeightLabel.Name = ResourceStringLookup.GetDecodedString(5563);
      this.HeightLabel.Size = new System.Drawing.Size(41, 13);
      this.HeightLabel.TabIndex = 2;
      this.HeightLabel.Text = ResourceStringLookup.GetDecodedString(5853);
      //
      // MaximumHeightSpinner
      //
      this.MaximumHeightSpinner.Location = new System.Drawing.Point(76, 29);
      this.MaximumHeightSpinner.Name = ResourceStringLookup.GetDecodedString(5834);
      this.MaximumHeightSpinner.Size = new System.Drawing.Size(58, 20);
      this.MaximumHeightSpinner.TabIndex = 3;
      this.MaximumHeightSpinner.ValueChanged += new System.EventHandler(this.MaximumWidthSpinner_ValueChanged);
      //
      // FrameCountLabel
      //
      this.FrameCountLabel.AutoSize = true;
      this.FrameCountLabel.Location = new System.Drawing.Point(3, 60);
      this.FrameCountLabel.Name = ResourceStringLookup.GetDecodedString(5865);
      this.FrameCountLabel.Size = new System.Drawing.Size(70, 13);
      this.FrameCountLabel.TabIndex = 4;
      this.FrameCountLabel.Text = ResourceStringLookup.GetDecodedString(5774);
      //
      // FrameCountTextBox
      //
      this.DimentionsFlowLayoutPanel.SetFlowBreak(this.FrameCountTextBox, Cyotek.Windows.Forms.FlowBreak.After);
      this.FrameCountTextBox.Location = new System.Drawing.Point(76, 58);
      this.FrameCountTextBox.Name = ResourceStringLookup.GetDecodedString(5808);
      this.FrameCountTextBox.ReadOnly = true;
      this.FrameCountTextBox.Size = new System.Drawing.Size(58, 20);
      this.FrameCountTextBox.TabIndex = 5;
      //
      // ResizeAnimationButton
      //
      this.ResizeAnimationButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.ResizeAnimationButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.DimentionsFlowLayoutPanel.SetFlowBreak(this.ResizeAnimationButton, Cyotek.Windows.Forms.FlowBreak.After);
      this.ResizeAnimationButton.Image = ImageResources.BitmapResource;
      this.ResizeAnimationButton.Location = new System.Drawing.Point(143, 29);
      this.ResizeAnimationButton.Name = ResourceStringLookup.GetDecodedString(5956);
      this.ResizeAnimationButton.Size = new System.Drawing.Size(23, 23);
      this.ResizeAnimationButton.TabIndex = 3;
      this.ResizeAnimationButton.UseVisualStyleBackColor = false;
      this.ResizeAnimationButton.Click += new System.EventHandler(this.ResizeAnimationButton_Click);
      //
      // CommentGroupBox
      //
      this.CommentGroupBox.Controls.Add(this.CommentTextBox);
      this.CommentGroupBox.Location = new System.Drawing.Point(3, 268);
      this.CommentGroupBox.Name = ResourceStringLookup.GetDecodedString(6002);
      this.CommentGroupBox.Size = new System.Drawing.Size(243, 54);
      this.CommentGroupBox.TabIndex = 3;
      this.CommentGroupBox.TabStop = false;
      this.CommentGroupBox.Text = ResourceStringLookup.GetDecodedString(5986);
      //
      // CommentTextBox
      //
      this.CommentTextBox.AcceptsReturn = true;
      this.CommentTextBox.Location = new System.Drawing.Point(6, 19);
      this.CommentTextBox.Multiline = true;
      this.CommentTextBox.Name = ResourceStringLookup.GetDecodedString(5909);
      this.CommentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.CommentTextBox.Size = new System.Drawing.Size(231, 26);
      this.CommentTextBox.TabIndex = 1;
      this.CommentTextBox.TextChanged += new System.EventHandler(this.CommentTextBox_TextChanged);
      //
      // ColorsGroupBox
      //
      this.ColorsGroupBox.Controls.Add(this.BackColorButton);
      this.ColorsGroupBox.Controls.Add(this.BackColorLabel);
      this.ColorsGroupBox.Location = new System.Drawing.Point(0, 117);
      this.ColorsGroupBox.Name = ResourceStringLookup.GetDecodedString(5898);
      this.ColorsGroupBox.Size = new System.Drawing.Size(243, 48);
      this.ColorsGroupBox.TabIndex = 1;
      this.ColorsGroupBox.TabStop = false;
      this.ColorsGroupBox.Text = ResourceStringLookup.GetDecodedString(5943);
      //
      // BackColorButton
      //
      this.BackColorButton.DialogTitle = null;
      this.BackColorButton.DisplayText = ResourceStringLookup.GetDecodedString(6141);
      this.BackColorButton.Enabled = false;
      this.BackColorButton.IgnoreAlphaChannel = true;
      this.BackColorButton.Location = new System.Drawing.Point(82, 19);
      this.BackColorButton.Name = ResourceStringLookup.GetDecodedString(6119);
      this.BackColorButton.Size = new System.Drawing.Size(88, 23);
      this.BackColorButton.TabIndex = 1;
      this.BackColorButton.UseVisualStyleBackColor = true;
      this.BackColorButton.ColorChanged += new System.EventHandler(this.BackColorButton_ColorChanged);
      this.BackColorButton.SelectingColor += new System.ComponentModel.CancelEventHandler(this.BackColorButton_SelectingColor);
      //
      // BackColorLabel
      //
      this.BackColorLabel.AutoSize = true;
      this.BackColorLabel.Location = new System.Drawing.Point(6, 24);
      this.BackColorLabel.Name = ResourceStringLookup.GetDecodedString(6024);
      this.BackColorLabel.Size = new System.Drawing.Size(34, 13);
      this.BackColorLabel.TabIndex = 0;
      this.BackColorLabel.Text = ResourceStringLookup.GetDecodedString(6077);
      //
      // AnimationPropertiesWindowHost
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(252, 333);
      this.Controls.Add(this.ColorsGroupBox);
      this.Controls.Add(this.CommentGroupBox);
      this.Controls.Add(this.LoopingGroupBox);
      this.Controls.Add(this.DimentionsGroupBox);
      this.Name = ResourceStringLookup.GetDecodedString(6074);
      this.Padding = new System.Windows.Forms.Padding(3);
      this.LoopingGroupBox.ResumeLayout(false);
      this.LoopingGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.LoopCountSpinner).EndInit();
      this.DimentionsGroupBox.ResumeLayout(false);
      this.DimentionsGroupBox.PerformLayout();
      this.DimentionsFlowLayoutPanel.ResumeLayout(false);
      this.DimentionsFlowLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.MaximumWidthSpinner).EndInit();
      ((System.ComponentModel.ISupportInitialize)this.MaximumHeightSpinner).EndInit();
      this.CommentGroupBox.ResumeLayout(false);
      this.CommentGroupBox.PerformLayout();
      this.ColorsGroupBox.ResumeLayout(false);
      this.ColorsGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
