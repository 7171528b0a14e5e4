/*
 * Abstract holder for an edit done in an outside editor. It tracks the animation, frame, file,
 * editor process and last write time, and leaves Execute to derived classes.
 */
using System;
using System.Diagnostics;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices
{
  abstract class ExternalEditCommand
  {
    #region Constructors

    protected ExternalEditCommand()
    { }

    #endregion

    #region Properties

    public IAnimation Animation { get; set; }

    public string FileName { get; set; }

    public IAnimationFrame Frame { get; set; }

    public Process EditorProcess { get; set; }

    public DateTime LastWriteTime { get; set; }

    #endregion

    #region Methods

    public abstract bool Execute(IAnimatorApplication application);

    #endregion
  }
}
