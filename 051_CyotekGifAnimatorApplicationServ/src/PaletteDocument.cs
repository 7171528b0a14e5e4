/*
 * Two commands that check whether an externally edited image or palette file has changed on disk.
 * Each compares the file's UTC last write time with the stored LastWriteTime. When the file is
 * newer, a dialog asks the user whether to reload, the change is applied, and the stored time
 * advances only if applying it succeeded. Execute returns the dialog's IsEditingComplete flag, or
 * false when the file is unchanged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Drawing.Color;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices
{
  internal sealed class ExternalImageChangeChecker : ExternalEditCommand
  {
    #region Overrides

    public override bool Execute(IAnimatorApplication app)
    {
      DateTime lastWriteTime;
      bool result;

      result = false;

      lastWriteTime = File.GetLastWriteTimeUtc(this.FileName);

      if (lastWriteTime > this.LastWriteTime)
      {
        using (ExternalImageFileChangeDialog dialog = new ExternalImageFileChangeDialog(this.Frame, this.FileName, (IGifAnimatorSettings)app.Settings))
        {
          if (dialog.Run())
          {
            try
            {
              // The loaded image is disposed as soon as LoadImage returns.
              using (System.Drawing.Image image = Cyotek.Drawing.Imaging.ImageFile.Load(this.FileName))
              {
                this.Frame.LoadImage(image);
              }

              // On failure the stored time stays old, so the next check with the same file prompts
              // again.
              this.LastWriteTime = lastWriteTime;
            }
            catch (System.Exception e)
            {
              MessageWindow.Show(e, Cyotek.GifAnimator.ApplicationServices.Strings.Document_ImageReloadFailure);
            }
          }

          // Reflects the dialog state even when the user declined to reload.
          result = dialog.IsEditingComplete;
        }
      }

      return result;
    }
    #endregion
  }

  internal sealed class ExternalPaletteChangeChecker : ExternalEditCommand
  {
    #region Overrides

    public override bool Execute(IAnimatorApplication app)
    {
      IAnimation animation;
      IAnimationFrame frame;
      ArgbColorPalette palette;
      DateTime lastWriteTime;
      bool result;

      result = false;

      lastWriteTime = File.GetLastWriteTimeUtc(this.FileName);

      if (lastWriteTime > this.LastWriteTime)
      {
        ColorContainerSerializer serializer;

        // The serializer is picked from the file name, and the palette is read before the dialog
        // opens. Read errors here are not caught by the handler below.
        serializer = Cyotek.Drawing.Color.ColorContainerPersistenceSupport.GetSerializer(this.FileName);

        using (Stream stream = File.OpenRead(this.FileName))
        {
          palette = serializer.Deserialize(stream).Flatten().ToArgbColorPalette();
        }

        animation = this.Animation;
        frame = this.Frame;

        if (frame == null && animation != null)
        {
          // Without an explicit frame, it picks the first frame of 8-bit depth or less that uses
          // the global palette. This may still be null.
          frame = animation.Frames.FirstOrDefault(f => f.ColorDepth <= ColorDepth.Depth8Bit && f.UseGlobalPalette);
        }

        using (ExternalPaletteFileChangeDialog dialog = new ExternalPaletteFileChangeDialog(frame, this.FileName, palette, (IGifAnimatorSettings)app.Settings))
        {
          if (dialog.Run())
          {
            try
            {
              // An animation takes precedence, so the global palette is replaced even when a frame
              // was also given.
              if (animation != null)
              {
                animation.Palette = palette;
              }
              else if (frame != null)
              {
                frame.Palette = palette;
              }

              this.LastWriteTime = lastWriteTime;
            }
            catch (System.Exception e)
            {
              MessageWindow.Show(e, Cyotek.GifAnimator.ApplicationServices.Strings.Document_PaletteReloadFailure);
            }
          }

          result = dialog.IsEditingComplete;
        }
      }

      return result;
    }
    #endregion
  }
}
