/*
 * Shows a frame's local palette in a palette dialog. The frame comes from the first argument or
 * else the selected frame, and a message reports a missing frame or a missing palette instead. The
 * enabled state depends on the selected frame having a palette, so while a project is open the
 * command listens for selection changes and for property changes on frames. It recomputes its
 * state only when the changed frame is the selected one.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Drawing;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ViewLocalPaletteCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ViewLocalPaletteCommand(IApplication application)
  : base(application, "ViewLocalPalette")
    {
      this.Accelerator = 'p';
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.P;
      this.SmallImageName = ImageResources.Icons.Commands.ImageProps16;
    }

    #endregion Constructors

    #region Properties

    protected override bool ShouldEnable
    {
      // Unlike Execute, this looks only at the document's selected frame and never at a frame
      // passed as an argument.
      get { return base.ShouldEnable && this.Document.SelectedFrame.Palette != null; }
    }

    #endregion Properties

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IAnimationFrame frame;

      base.Execute(commandSource, arguments);

      frame = arguments.Length == 0 ? this.Document.SelectedFrame : (IAnimationFrame)arguments[0];

      if (frame == null)
        MessageWindow.Show("No frames selected", "Local Palette", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      else
      {
        // A frame is separately checked for a palette here, because Execute may be handed a frame
        // other than the selected one that ShouldEnable checked.
        if (frame.Palette == null)
          MessageWindow.Show("No local palette in image frames.", "No Local Palette", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        else
        {
          using (ViewColorPaletteDialog dialog = new ViewPaletteDialog(frame.Palette) { Text = "Local Palette" })
            dialog.Run();
        }
      }
    }

    protected override void OnProjectChanged()
    {
      IAnimation animation;

      animation = this.Animation;

      // When there is no animation, no handlers are attached; OnProjectChanging applies the same
      // check before detaching.
      if (animation != null)
      {
        animation.Frames.ItemPropertyChanged += this.Frames_ItemPropertyChanged;
        this.Document.SelectedFrameChanged += this.Document_SelectedFrameChanged;
      }

      base.OnProjectChanged();
    }

    /// <summary>
    /// Detaches both handlers attached in OnProjectChanged, so that events from the outgoing
    /// animation and document stop refreshing this command.
    /// </summary>
    protected override void OnProjectChanging()
    {
      IAnimation animation;

      animation = this.Animation;

      if (animation != null)
      {
        animation.Frames.ItemPropertyChanged -= this.Frames_ItemPropertyChanged;
        this.Document.SelectedFrameChanged -= this.Document_SelectedFrameChanged;
      }

      base.OnProjectChanging();
    }

    private void Document_SelectedFrameChanged(object sender, System.EventArgs e)
    {
      this.UpdateState();
    }

    private void Frames_ItemPropertyChanged(object sender, Cyotek.PropertyChangedEventArgs<IAnimationFrame> e)
    {
      // Property changes on other frames cannot affect ShouldEnable, so they are ignored.
      if (e.Item == this.Document.SelectedFrame)
        this.UpdateState();
    }

    #endregion Methods
  }
}
