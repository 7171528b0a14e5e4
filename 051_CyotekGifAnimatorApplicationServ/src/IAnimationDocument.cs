using System;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// A document holding an animation, with its focused frame and its selected frames.
  /// </summary>
  public interface IAnimationDocument : IDocument
  {
    #region Events

    event EventHandler SelectedFrameChanged;

    #endregion

    #region Properties

    IAnimation Animation { get; }

    IAnimationFrame SelectedFrame { get; }

    SelectedFrameCollection SelectedFrames { get; }

    #endregion
  }
}
