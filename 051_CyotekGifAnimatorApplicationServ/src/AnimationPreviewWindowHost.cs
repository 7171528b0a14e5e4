/*
 * Fills a form with the preview control and puts a status label along its bottom edge. The label
 * shows the current frame and total frame count, and it is refreshed whenever the animation, the
 * current frame or a reset changes. When the project changes, the project's animation is loaded
 * and the document's Closing event is watched. A project change or document close clears the
 * animation and drops that subscription. Copy is added to the supported actions and copies the
 * current image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class AnimationPreviewWindowHost : AnimatorWindowHost
  {
    #region Fields

    private IContainer _components;

    private GifAnimator.Windows.Forms.AnimationPreviewControl _imageBox;

    private Label _label;

    #endregion Fields

    #region Constructors

    public AnimationPreviewWindowHost()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    public GifAnimator.Windows.Forms.AnimationPreviewControl AnimationPreviewControl
    {
      get { return _imageBox; }
    }

    #endregion Properties

    #region Methods

    protected override void ApplyWindowOptions()
    {
      base.ApplyWindowOptions();

      // The application settings must implement IGifAnimatorSettings, or this cast throws.
      _imageBox.CopySettingsFrom((IGifAnimatorSettings)this.Application.Settings);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnProjectChanged()
    {
      IAnimation animation;

      animation = this.Animation;

      // With no animation, the control keeps whatever was set before and no Closing handler is
      // added.
      if (animation != null)
      {
        _imageBox.Animation = animation;
        this.Document.Closing += this.Document_Closing;
      }

      base.OnProjectChanged();
    }

    protected override void OnProjectChanging()
    {
      this.RemoveAnimationHandler();
    }

    protected override bool PerformAction(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        case ApplicationAction.Copy:
          // Returns false without touching the clipboard when there is no image. Otherwise the
          // result comes from ClipboardHelpers.CopyImage.
          result = _imageBox.Image != null && ClipboardHelpers.CopyImage(_imageBox.Image);
          break;
        default:
          result = base.PerformAction(action);
          break;
      }

      return result;
    }

    protected override bool SupportsAction(ApplicationAction action)
    {
      return action == ApplicationAction.Copy || base.SupportsAction(action);
    }

    private void AnimationPreviewControl_AnimationChanged(object sender, EventArgs e)
    {
      this.UpdateStatusText();
    }

    private void AnimationPreviewControl_CurrentFrameChanged(object sender, EventArgs e)
    {
      this.UpdateStatusText();
    }

    private void AnimationPreviewControl_FrameError(object sender, ExceptionEventArgs e)
    {
      // Every frame error is marked handled, and nothing else is done with it here.
      e.ExceptionHandled = true;
    }

    private void AnimationPreviewControl_Reset(object sender, EventArgs e)
    {
      this.UpdateStatusText();
    }

    private void Document_Closing(object sender, CancelEventArgs e)
    {
      this.RemoveAnimationHandler();
    }

    private void InitializeComponent()
    {
      this._imageBox = new GifAnimator.Windows.Forms.AnimationPreviewControl();
      this._label = new Label();
      this.SuspendLayout();
      // 
      // image
      // 
      this._imageBox.Dock = DockStyle.Fill;
      this._imageBox.Location = new Point(0, 0);
      this._imageBox.Name = ApplicationServices.AnimatorApplication.Namespace + ".AnimationPreview";
      this._imageBox.Size = new Size(284, 241);
      this._imageBox.TabIndex = 0;
      this._imageBox.AnimationChanged += this.AnimationPreviewControl_AnimationChanged;
      this._imageBox.FrameError += this.AnimationPreviewControl_FrameError;
      this._imageBox.CurrentFrameChanged += this.AnimationPreviewControl_CurrentFrameChanged;
      this._imageBox.Reset += this.AnimationPreviewControl_Reset;
      // 
      // label
      // 
      this._label.Dock = DockStyle.Bottom;
      this._label.Location = new Point(0, 241);
      this._label.Padding = new System.Windows.Forms.Padding(3);
      this._label.Name = ApplicationServices.AnimatorApplication.Namespace + ".AnimationPreview";
      this._label.Size = new Size(284, 20);
      this._label.TabIndex = 1;
      // 
      // AnimationPreviewWindowHost
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(284, 261);
      this.Controls.Add(this._imageBox);
      this.Controls.Add(this._label);
      this.Name = ApplicationServices.AnimatorApplication.Namespace + ".AnimationPreview";
      this.ResumeLayout(false);
    }

    private void RemoveAnimationHandler()
    {
      IAnimation animation;

      animation = null;
      // Clearing the control first means no stale animation is shown after a project switch or
      // document close.
      _imageBox.Animation = animation;

      if (this.Document != null)
      {
        // Removing a handler that was never added is a no-op, so this is harmless when no
        // animation had been loaded.
        this.Document.Closing -= this.Document_Closing;
      }
    }

    private void UpdateStatusText()
    {
      // CurrentFrame is zero-based, so index 0 of a 12-frame animation passes 1 and 12 to the
      // localized format. With no animation the label is emptied.
      _label.Text = _imageBox.Animation != null ? string.Format(this.Application.GetLocalizedString("Animation_StatusFormat"), _imageBox.CurrentFrame + 1, _imageBox.Animation.Frames.Count) : String.Empty;
    }

    #endregion Methods
  }
}
