using System;

namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// A window that plays an animation; the player commands drive it.
  /// </summary>
  public interface IAnimationPlayer
  {
    #region Events

    event EventHandler Play;

    event EventHandler Stop;

    #endregion

    #region Properties

    int CurrentFrame { get; set; }

    bool IsPlaying { get; }

    int MaxFrames { get; }

    #endregion

    #region Methods

    bool MoveFirst();

    bool MoveLast();

    bool MoveNext();

    bool MovePrevious();

    bool PlayAnimation();

    void ResetAnimation();

    bool StopAnimation();

    #endregion
  }

  /// <summary>
  /// The buttons of the animation player toolbar.
  /// </summary>
  public enum AnimationPlayerButton
  {
    Start,
    Stop,
    First,
    Previous,
    Next,
    Last
  }
}
