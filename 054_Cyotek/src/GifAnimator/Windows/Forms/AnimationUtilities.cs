/*
 * Imports image and GIF files into an animation as new frames at a chosen position, and offers two
 * small helpers for browsing palette files and drawing a placeholder error image. ImportImages
 * checks each file, splits a GIF into cloned frames, and passes any other image to ImportImage.
 * ImportImage asks the user through a dialog how to fit an image that is larger than an existing
 * animation. Per-file exceptions are collected by file name and shown together in one dialog after
 * the loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Drawing.Color;
using Cyotek.Drawing.Imaging;
using Cyotek.GifAnimator.Windows.Forms.Properties;
using Cyotek.IO;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Windows.Forms
{
  public static class AnimationUtilities
  {
    #region Public Methods

    /// <summary>
    /// Shows an open-file dialog filtered to the supported palette formats, starting at
    /// defaultFileName, and returns the helper's result.
    /// </summary>
    public static string BrowseExternalPaletteFileName(string defaultFileName)
    {
      return FileDialogHelpers.GetOpenFileName(defaultFileName, TranslationProvider.Translate(GifAnimatorUtilities.Anonymous_b2d13672ead9428f8022cc636995adca), ColorContainerPersistenceSupport.DefaultOpenFilter, Resources.Icon_Open);
    }

    /// <summary>
    /// Draws a white bitmap with a red border and two red diagonals; for a 10x10 size the lines run
    /// from (0,0) to (9,9) and from (0,9) to (9,0). The caller owns the returned bitmap.
    /// </summary>
    public static Bitmap CreateErrorImage(Size size)
    {
      Bitmap result;
      int width, height;

      width = size.Width;
      height = size.Height;

      result = new Bitmap(width, height);

      using (Graphics g = Graphics.FromImage(result))
      {
        g.Clear(System.Drawing.Color.White);

        // Subtracting one keeps the right and bottom edges inside the bitmap, because pixel
        // coordinates run from 0 to width - 1.
        g.DrawRectangle(Pens.Red, 0, 0, width - 1, height - 1);
        g.DrawLine(Pens.Red, 0, 0, width - 1, height - 1);
        g.DrawLine(Pens.Red, 0, height - 1, width - 1, 0);
      }

      return result;
    }

    /// <summary>
    /// Returns false only when the user cancels the options dialog, and the frame is then left
    /// unloaded. An animation with no frames or an empty size, or an image that is not larger than
    /// the animation, loads the image as it is.
    /// </summary>
    public static bool ImportImage(IAnimation animation, IAnimationFrame frame, Image image, IGifAnimatorSettings settings)
    {
      if (animation.Frames.Count > 0)
      {
        Size currentSize;

        currentSize = animation.Size;

        if (!currentSize.IsEmpty && (image.Size.IsGreaterThan(animation.Size)))
        {
          using (ImportImageOptionsDialog dialog = new ImportImageOptionsDialog(animation, image, settings))
          {
            if (dialog.Run())
            {
              ImportImageAction action;

              action = dialog.Action;

              switch (action)
              {
                case ImportImageAction.ResizeAnimation:
                  // The canvas is resized before loading so the frame can take the image at full
                  // size.
                  animation.ResizeCanvas(dialog.ResizeAnimationOptions.Size, dialog.ResizeImageOptions.Anchor);
                  frame.LoadImage(image);
                  break;

                case ImportImageAction.CropImage:
                  using (Bitmap cropped = image.Crop(dialog.CropRegion))
                  {
                    frame.LoadImage(cropped);
                  }
                  break;

                case ImportImageAction.ResizeImage:
                  using (Bitmap resized = image.Resize(dialog.ResizeImageOptions.Size, dialog.ResizeImageOptions.GetInterpolationMode()))
                  {
                    frame.LoadImage(resized);
                    // Places the smaller resized image inside the canvas at the offset given by
                    // the chosen anchor.
                    frame.Location = animation.Size.GetAnchorOffset(resized.Size, dialog.ResizeImageOptions.Anchor);
                  }
                  break;

                // Any other action leaves the frame untouched but still reports success.
                default:
                  break;
              }
            }
            else
            {
              return false;
            }
          }
        }
        else
        {
          frame.LoadImage(image);
        }
      }
      else
      {
        frame.LoadImage(image);
      }

      return true;
    }

    /// <summary>
    /// Each imported frame goes in at insertionIndex, and the index then advances so files keep
    /// their order. For example, with index 2, a three-frame GIF fills positions 2, 3 and 4, and
    /// the next file starts at 5.
    /// </summary>
    public static void ImportImages(IAnimation animation, string[] fileNames, int insertionIndex, IGifAnimatorSettings settings)
    {
      IDictionary<string, Exception> errors;

      errors = new Dictionary<string, System.Exception>();

      for (int i = 0; i < fileNames.Length; i++)
      {
        string fileName;

        fileName = fileNames[i];

        try
        {
          if (!Cyotek.IO.File.Exists(fileName))
          {
            throw new FileNotFoundException(GifAnimatorUtilities.Anonymous_5fc4c369cd9d49368da702083a8aaf3f, fileName);
          }

          if (!ImageFile.IsValidImage(fileName))
          {
            throw new InvalidDataException(GifAnimatorUtilities.Anonymous_571edd72abe04fe9860eb0cb0bdbd228);
          }

          if (GifDecoder.IsGifFile(fileName))
          {
            IAnimation temp;
            Size tempSize;

            temp = GifDecoder.LoadGif(fileName);

            tempSize = temp.Size;

            // A GIF with no size, or one that does not fit the animation, needs confirmation, and
            // declining skips only this file.
            if (tempSize.IsEmpty || !temp.Size.IsLessThanOrEqualTo(animation.Size))
            {
              if (!MessageWindow.Confirm(GifAnimatorUtilities.Anonymous_958e6cbdb7bd4a2a9d6598172db568cb,
                                                      GifAnimatorUtilities.Anonymous_b566489d1ba04c35af2bf6766ea32652))
              {
                continue;
              }
            }

            foreach (IAnimationFrame frame in temp.Frames)
            {
              IAnimationFrame newFrame;

              newFrame = frame.Clone();

              // Frames that relied on the GIF's global palette get a copy of it, so their colours
              // survive outside the source animation.
              if (newFrame.UseGlobalPalette)
              {
                newFrame.Palette = temp.Palette;
                newFrame.UseGlobalPalette = false;
              }

              animation.Frames.Insert(insertionIndex, newFrame);
              insertionIndex++;
            }
          }
          else
          {
            using (Image image = ImageFile.Load(fileName))
            {
              IAnimationFrame frame;

              frame = animation.CreateFrame();

              if (ImportImage(animation, frame, image, settings))
              {
                animation.Frames.Insert(insertionIndex, frame);
              }
              else
              {
                // Cancelling the dialog stops the whole import, including any files that remain,
                // and the index is not advanced.
                break;
              }
            }

            insertionIndex++;
          }
        }
        catch (Exception ex)
        {
          // Recording the exception under the file name lets the loop go on to the next file.
          errors.Add(fileName, ex);
        }
      }

      // list any errors
      if (errors.Count > 0)
      {
        using (OpenErrorsDialog dialog = new OpenErrorsDialog(errors, false))
        {
          dialog.Run();
        }
      }
    }

    #endregion Public Methods
  }
}
