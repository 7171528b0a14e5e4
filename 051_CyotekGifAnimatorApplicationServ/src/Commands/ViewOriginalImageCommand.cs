/*
 * Opens a frame's image in its own image document, or activates the one already open for that
 * frame. The frame comes from the first argument or else the selected frame. A message is shown
 * instead when there is no frame or the frame holds no valid data. Open windows are matched to
 * frames through their Tag.
 */
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ViewOriginalImageCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ViewOriginalImageCommand(IApplication application)
  : base(application, "ImageView")
    {
      this.Accelerator = 'g';
      this.SmallImageName = "Icons/Commands/ShowImage16.png";
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IAnimationFrame frame;

      base.Execute(commandSource, arguments);

      // Unlike the other frame commands, a null arguments array is accepted here and falls back to
      // the selected frame.
      frame = arguments == null || arguments.Length == 0 ? this.Document.SelectedFrame : (IAnimationFrame)arguments[0];

      if (frame == null)
        MessageWindow.Show("No frames selected", MessageBoxIcon.Asterisk);
      else if (!frame.IsValid())
        MessageWindow.Show("Frame does not contain any valid data.", MessageBoxIcon.Exclamation);
      else
      {
        ImageDocument imageDocument;
        IDocument document;

        document = this.Document;
        // SingleOrDefault expects at most one window tagged with this frame, and it would throw if
        // two windows shared the same Tag.
        imageDocument = document.Windows.OfType<ImageDocument>().SingleOrDefault(doc => doc.Tag == frame);

        if (imageDocument != null)
          imageDocument.Activate();
        else
        {
          imageDocument = new ImageDocument(this.Application);
          // Index plus one, so index 0 is captioned "Frame 1".
          imageDocument.Caption = string.Format(@"Frame {0}", frame.Index + 1);
          imageDocument.Image = frame.GetImage();
          // Setting the Tag lets the lookup above find this window on a later run instead of
          // opening another.
          imageDocument.Tag = frame;
          imageDocument.Owner = document;
          this.Application.Documents.Add(imageDocument);
        }
      }
    }

    #endregion Methods
  }
}
