/*
 * Hosts one animation document in a window: a reel of the animation's frames fills the client area
 * above a status panel that holds a frame-number box and a zoom slider. Attach must run before the
 * frame handlers do real work, because it stores the document, builds the file-drop handler and
 * binds the reel to the animation. After that, reel events keep the controls in step: selection
 * moves the number box, item size moves the slider and is saved to settings, and a change in frame
 * count resets the box's maximum. Clipboard and selection actions run through PerformAction
 * against the reel's selection.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

#endregion

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class AnimationDocumentHost : WindowHostForm
  {
    #region Fields

    /// <summary>
    /// Set by Attach from the attached window; null until then, which the number-box handlers check
    /// for.
    /// </summary>
    private IAnimationDocument _animationDocument;

    /// <summary>
    /// Created in Attach; dropped files become new frames through the add-frame command.
    /// </summary>
    private FileDropHandler _fileDropHandler;

    private System.ComponentModel.IContainer components = null;

    private ServicesImageReel imageReel;

    private ThemedPanel themedPanelStatusContainer;

    private Slider trackBarZoom;

    private IntegerUpDown numericUpDownLocation;

    private Cyotek.Windows.Forms.ToolStrip toolStrip;

    private System.Windows.Forms.ToolStripButton toolStripButton1;

    private System.Windows.Forms.ToolStripButton toolStripButton2;

    private System.Windows.Forms.ToolStripButton toolStripButton3;

    #endregion

    #region Instance Constructors

    public AnimationDocumentHost()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Exposes the reel as its base ImageReel type.
    /// </summary>
    public ImageReel ImageReel
    {
      get { return this.imageReel; }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Positions the slider and number box once the status panel has its loaded height.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this.UpdateLayout();
    }

    #endregion

    #region Methods

    protected override void ApplyWindowOptions()
    {
      base.ApplyWindowOptions();

      this.imageReel.CopySettingsFrom((IGifAnimatorSettings)this.Application.Settings);
      // A 7-point font in the form's family keeps the box small enough to sit inside the status
      // panel.
      this.numericUpDownLocation.Font = FontFactory.Create(this.Font.FontFamily, 7.0f);
      this.numericUpDownLocation.Top = (this.numericUpDownLocation.Parent.Height - this.numericUpDownLocation.Height) / 2;
    }

    protected override void Attach(IWindowComponent window)
    {
      base.Attach(window);

      // The window must be an IAnimationDocument; any other type makes this cast throw.
      _animationDocument = (IAnimationDocument)window;
      _fileDropHandler = new FileDropHandler(this);
      _fileDropHandler.FilesDropped += new EventHandler(this.FileDropHandlerFilesDropped);
      this.imageReel.Application = (AnimatorApplication)window.Application;
      this.imageReel.Document = _animationDocument;

      // The box is 1-based (Minimum is 1), so its maximum equals the frame count.
      this.numericUpDownLocation.Maximum = _animationDocument.Animation.Frames.Count;
      this.themedPanelStatusContainer.Initialize(window.Application);
      this.trackBarZoom.Value = this.imageReel.ItemSize;

      // Binds the reel to the document's animation.
      this.UpdateActions();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_fileDropHandler != null)
        {
          // Unhooks the handler before disposing the drop handler so it can't call back into this
          // form.
          _fileDropHandler.FilesDropped -= new System.EventHandler(this.FileDropHandlerFilesDropped);
          _fileDropHandler.Dispose();
          _fileDropHandler = null;
        }

        this.components?.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The editing actions work on the frames selected in the reel: Copy places the focused frame's
    /// image on the clipboard, Cut copies it and removes the selected frames as Delete does, and Paste
    /// adds the clipboard image as a frame where Add Frame would.
    /// </summary>
    protected override bool PerformAction(ApplicationAction action)
    {
      bool result;
      IAnimation animation;
      IAnimationFrame[] frames;

      animation = _animationDocument.Animation;
      // Copied to an array so that Delete can remove frames without iterating a live selection,
      // and InvertSelection still sees the selection as it was.
      frames = this.imageReel.SelectedFrames.ToArray();
      result = true;

      // A key typed into a box (of this window's status strip, or of a docked pane: the active
      // window stays the document where the docking panel can't follow the focus) leaves the
      // frames alone.
      switch (this.imageReel.Focused || !this.TopLevelControl.ContainsFocus ? action : ApplicationAction.None)
      {
        case ApplicationAction.Cut:
          // Copy runs first and && stops there if it fails, so nothing is removed unless the image
          // reached the clipboard.
          result = this.PerformAction(ApplicationAction.Copy) && this.PerformAction(ApplicationAction.Delete);
          break;

        case ApplicationAction.Copy:
          result = this.imageReel.SelectedFrame != null && ClipboardHelpers.CopyImage(this.imageReel.SelectedFrame.GetImage());
          break;

        case ApplicationAction.Delete:
          foreach (IAnimationFrame frame in frames)
          {
            animation.Frames.Remove(frame);
          }
          break;

        case ApplicationAction.Paste:
          result = Clipboard.ContainsImage();

          if (result)
          {
            // The clipboard image is disposed once it has been imported into the frame.
            using (Image image = Clipboard.GetImage())
            {
              IAnimationFrame frame;

              frame = animation.CreateFrame();

              if (AnimationUtilities.ImportImage(animation, frame, image, (IGifAnimatorSettings)this.Application.Settings))
              {
                // Inserts before the selected frame, or appends when nothing is selected: with
                // five frames and the third selected, the new frame goes to index 2 and the old
                // one moves to index 3.
                animation.Frames.Insert(this.imageReel.SelectedFrame != null ? animation.Frames.IndexOf(this.imageReel.SelectedFrame) : animation.Frames.Count, frame);
              }
            }
          }
          break;

        case ApplicationAction.SelectAll:
          this.imageReel.SelectFrames(animation.Frames);
          break;

        case ApplicationAction.SelectNone:
          this.imageReel.SelectFrames(new IAnimationFrame[0]);
          break;

        case ApplicationAction.InvertSelection:
          // Selects every frame that was not in the selection snapshot.
          this.imageReel.SelectFrames(animation.Frames.Except(frames));
          break;

        default:
          result = base.PerformAction(action);
          break;
      }

      return result;
    }

    /// <summary>
    /// Lists the same seven actions that PerformAction handles itself.
    /// </summary>
    protected override bool SupportsAction(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        case ApplicationAction.Cut:
        case ApplicationAction.Copy:
        case ApplicationAction.Paste:
        case ApplicationAction.Delete:
        case ApplicationAction.SelectAll:
        case ApplicationAction.SelectNone:
        case ApplicationAction.InvertSelection:
          result = true;
          break;

        default:
          result = base.SupportsAction(action);
          break;
      }

      return result;
    }

    private void FileDropHandlerFilesDropped(object sender, EventArgs e)
    {
      // Passes the dropped file names as an object array to the same command that adds frames.
      this.Application.Configuration.CommandRegistry.GetCommand<Commands.AddFrameCommand>().Execute(CommandSource.ContextMenu, _fileDropHandler.DroppedFiles.Cast<object>().ToArray());
    }

    private void NumericUpDownLocationValueChanged(object sender, EventArgs e)
    {
      IAnimationDocument document = _animationDocument;

      if (document != null)
      {
        Int32 index;

        // Box values start at 1, frame indexes at 0: a value of 3 selects Frames[2].
        index = this.numericUpDownLocation.Value - 1;

        // Out-of-range values are ignored and the selection is left alone.
        if (index.Between(0, _animationDocument.Animation.Frames.Count - 1))
        {
          this.imageReel.SelectedFrame = _animationDocument.Animation.Frames[index];
        }
      }
    }

    private void ImageReelFrameContextClick(object sender, AnimationFrameMouseEventArgs e)
    {
      IAnimationFrame frame;

      frame = e.Frame;

      // A click on a frame opens the frame menu, and a click elsewhere on the reel opens the reel
      // menu, placed with this host's PointToScreen.
      this.Window.Application.ContextMenus[frame != null ? AnimatorMenuManager.FrameContextMenuName : AnimatorMenuManager.ReelContextMenuName].Show(this.PointToScreen(e.Location));
    }

    private void ImageReelItemSizeChanged(object sender, EventArgs e)
    {
      // The chained assignment stores the new size in settings and moves the slider; the slider's
      // handler then sets the reel to the same size it already has.
      this.trackBarZoom.Value = ((IGifAnimatorSettings)this.Application.Settings).ImageReelPreviewSize = this.imageReel.ItemSize;
    }

    private void ImageReelReelSizeChanged(object sender, EventArgs e)
    {
      if (_animationDocument != null)
      {
        // Keeps the box's maximum equal to the frame count as frames are added or removed.
        this.numericUpDownLocation.Maximum = _animationDocument.Animation.Frames.Count;
      }
    }

    private void ImageReelSelectedFrameChanged(object sender, EventArgs e)
    {
      if (this.imageReel.SelectedFrame != null)
      {
        // Converts the frame's index back to a 1-based value, clamped to the box's range; this
        // fires ValueChanged, which reselects the same frame.
        this.numericUpDownLocation.Value = (_animationDocument.Animation.Frames.IndexOf(this.imageReel.SelectedFrame) + 1).Clamp(this.numericUpDownLocation.Minimum, this.numericUpDownLocation.Maximum);
      }
    }

    private void UpdateActions()
    {
      this.imageReel.Animation = _animationDocument.Animation;
    }

    private void ToolStripTrackBarZoomValueChanged(object sender, EventArgs e)
    {
      this.imageReel.ItemSize = this.trackBarZoom.Value;
    }

    private void ToolStripResize(object sender, EventArgs e)
    {
      this.UpdateStatusContainerSize();
    }

    private void UpdateStatusContainerSize()
    {
      // The panel is as tall as the larger of the tool strip and the number box.
      this.themedPanelStatusContainer.Height = Math.Max(this.toolStrip.Height, this.numericUpDownLocation.Height);
    }

    private void ThemedPanelStatusContainerResize(object sender, EventArgs e)
    {
      this.UpdateLayout();
    }

    private void UpdateLayout()
    {
      this.trackBarZoom.Left = this.trackBarZoom.Margin.Left;
      // Subtraction binds tighter than >>, so this halves the free height: a 33-pixel panel and a
      // 14-pixel slider give a top of 19 >> 1 = 9.
      this.trackBarZoom.Top = this.themedPanelStatusContainer.Height - this.trackBarZoom.Height >> 1;
      this.numericUpDownLocation.Top = this.themedPanelStatusContainer.Height - this.numericUpDownLocation.Height >> 1;
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Docks the reel to fill the form and the status panel to the bottom, creates the tool strip
    /// hidden, and hooks the reel, slider, box and panel events used above.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationDocumentHost));
      this.themedPanelStatusContainer = new ThemedPanel();
      this.toolStrip = new Cyotek.Windows.Forms.ToolStrip();
      this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
      this.numericUpDownLocation = new IntegerUpDown();
      this.trackBarZoom = new Slider();
      this.imageReel = new ServicesImageReel();
      this.themedPanelStatusContainer.SuspendLayout();
      this.toolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.numericUpDownLocation).BeginInit();
      this.SuspendLayout();
      //
      // themedPanelStatusContainer
      //
      this.themedPanelStatusContainer.BorderStyle = BoxStyle3D.Raised;
      this.themedPanelStatusContainer.Controls.Add(this.toolStrip);
      this.themedPanelStatusContainer.Controls.Add(this.numericUpDownLocation);
      this.themedPanelStatusContainer.Controls.Add(this.trackBarZoom);
      this.themedPanelStatusContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.themedPanelStatusContainer.Location = new System.Drawing.Point(0, 482);
      this.themedPanelStatusContainer.Name = "themedPanelStatusContainer";
      this.themedPanelStatusContainer.Padding = new System.Windows.Forms.Padding(3);
      this.themedPanelStatusContainer.Size = new System.Drawing.Size(398, 33);
      this.themedPanelStatusContainer.TabIndex = 1;
      this.themedPanelStatusContainer.Resize += new System.EventHandler(this.ThemedPanelStatusContainerResize);
      //
      // toolStrip
      //
      this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton3});
      this.toolStrip.Location = new System.Drawing.Point(0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new System.Drawing.Size(81, 25);
      this.toolStrip.TabIndex = 2;
      this.toolStrip.Text = "toolStrip1";
      this.toolStrip.Visible = false;
      this.toolStrip.Resize += new System.EventHandler(this.ToolStripResize);
      //
      // toolStripButton1
      //
      this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton1.Image = (System.Drawing.Image)resources.GetObject("toolStripButton1.Image");
      this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton1.Name = "toolStripButton1";
      this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
      this.toolStripButton1.Text = "toolStripButton1";
      //
      // toolStripButton2
      //
      this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton2.Image = (System.Drawing.Image)resources.GetObject("toolStripButton2.Image");
      this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton2.Name = "toolStripButton2";
      this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
      this.toolStripButton2.Text = "toolStripButton2";
      //
      // toolStripButton3
      //
      this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton3.Image = (System.Drawing.Image)resources.GetObject("toolStripButton3.Image");
      this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton3.Name = "toolStripButton3";
      this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
      this.toolStripButton3.Text = "toolStripButton3";
      //
      // numericUpDownLocation
      //
      this.numericUpDownLocation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.numericUpDownLocation.Location = new System.Drawing.Point(342, 0);
      this.numericUpDownLocation.Minimum = 1;
      this.numericUpDownLocation.Name = "numericUpDownLocation";
      this.numericUpDownLocation.Size = new System.Drawing.Size(50, 20);
      this.numericUpDownLocation.TabIndex = 1;
      this.numericUpDownLocation.Value = 1;
      this.numericUpDownLocation.ValueChanged += new System.EventHandler(this.NumericUpDownLocationValueChanged);
      //
      // trackBarZoom
      //
      this.trackBarZoom.Location = new System.Drawing.Point(96, 7);
      this.trackBarZoom.Minimum = 10;
      this.trackBarZoom.Name = "trackBarZoom";
      this.trackBarZoom.Size = new System.Drawing.Size(100, 14);
      this.trackBarZoom.TabIndex = 0;
      this.trackBarZoom.Value = 10;
      this.trackBarZoom.ValueChanged += new System.EventHandler(this.ToolStripTrackBarZoomValueChanged);
      //
      // imageReel
      //
      this.imageReel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.imageReel.Location = new System.Drawing.Point(0, 0);
      this.imageReel.MultiSelect = true;
      this.imageReel.Name = "imageReel";
      this.imageReel.Size = new System.Drawing.Size(398, 482);
      this.imageReel.TabIndex = 0;
      this.imageReel.FrameContextClick += new System.EventHandler<AnimationFrameMouseEventArgs>(this.ImageReelFrameContextClick);
      this.imageReel.ItemSizeChanged += new System.EventHandler(this.ImageReelItemSizeChanged);
      this.imageReel.ReelSizeChanged += new System.EventHandler(this.ImageReelReelSizeChanged);
      this.imageReel.SelectedFrameChanged += new System.EventHandler(this.ImageReelSelectedFrameChanged);
      //
      // AnimationDocumentHost
      //
      this.AllowDrop = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(398, 515);
      this.Controls.Add(this.imageReel);
      this.Controls.Add(this.themedPanelStatusContainer);
      this.Name = "AnimationDocumentHost";
      this.themedPanelStatusContainer.ResumeLayout(false);
      this.themedPanelStatusContainer.PerformLayout();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.numericUpDownLocation).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
