/*
 * Base class for the player transport buttons. Each instance is tied to one AnimationPlayerButton,
 * and Execute dispatches on it to the matching player call. The player is found lazily: Attach
 * scans the open windows for one implementing IAnimationPlayer and, if none exists yet, listens to
 * WindowOpened until one appears. Binding a player calls OnBind, which recomputes Enabled;
 * subclasses extend OnBind and ShouldBeEnabled.
 */
using System;
using System.Media;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ExceptionHandler;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  [AutoBind]
  public abstract class AnimationPlayerCommand : Command
  {
    #region  Fields

    /// <summary>
    /// Set only by AttachWindow; stays null until a window implementing IAnimationPlayer is found.
    /// </summary>
    private IAnimationPlayer _player;

    private AnimationPlayerButton _button;

    #endregion

    #region  Constructors

    /// <summary>
    /// The command name is built from the button, for example Start gives
    /// "StartAnimationPlayerCommand".
    /// </summary>
    protected AnimationPlayerCommand(IApplication application, AnimationPlayerButton button)
      : base(application, string.Format("{0}AnimationPlayerCommand", button))
    {
      this.Button = button;
      // Starts disabled because no player is bound yet; OnBind re-evaluates this.
      this.Enabled = false;
    }

    #endregion

    #region  Properties

    public AnimationPlayerButton Button
    {
      get { return _button; }
      set { _button = value; }
    }

    protected IAnimationPlayer Player
    {
      get { return _player; }
    }

    protected virtual bool ShouldBeEnabled
    {
      get { return this.Player != null; }
    }

    #endregion

    #region  Methods

    public override void Attach(CommandBarItemType hostType, object host)
    {
      base.Attach(hostType, host);

      foreach(IWindow window in this.Application.Windows)
      {
        this.AttachWindow(window);
      }

      // if no player, wait for one
      if (this.Player == null)
      {
        this.Application.WindowOpened += this.Application_WindowOpened;
      }
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // A button value with no case here does nothing beyond the base Execute.
      switch(this.Button)
      {
        case AnimationPlayerButton.Start:
          this.SafeInvoke(this.PlayAnimation);
          break;

        case AnimationPlayerButton.Stop:
          this.SafeInvoke(this.StopAnimation);
          break;

        case AnimationPlayerButton.First:
          this.SafeInvoke(this.MoveFirst);
          break;

        case AnimationPlayerButton.Previous:
          this.SafeInvoke(this.MovePrevious);
          break;

        case AnimationPlayerButton.Next:
          this.SafeInvoke(this.MoveNext);
          break;

        case AnimationPlayerButton.Last:
          this.SafeInvoke(this.MoveLast);
          break;
      }
    }

    protected virtual void OnBind()
    {
      this.Enabled = this.ShouldBeEnabled;
    }

    private void Application_WindowOpened(object sender, WindowEventArgs e)
    {
      this.AttachWindow(e.Window);

      // once we find any player, we can stop searching
      if (this.Player != null)
      {
        this.Application.WindowOpened -= this.Application_WindowOpened;
      }
    }

    private bool MoveFirst()
    {
      return this.Player.MoveFirst();
    }

    private bool MoveLast()
    {
      return this.Player.MoveLast();
    }

    private bool MoveNext()
    {
      return this.Player.MoveNext();
    }

    private bool MovePrevious()
    {
      return this.Player.MovePrevious();
    }

    /// <summary>
    /// A false return from the player plays the asterisk sound instead of raising an error, and any
    /// exception is handed to ExceptionManager with an animation error caption.
    /// </summary>
    private void SafeInvoke(Func<bool> method)
    {
      try
      {
        if (!method())
        {
          SystemSounds.Asterisk.Play();
        }
      }
      catch(Exception ex)
      {
        ExceptionManager.ProcessUserException(ex, "Animation Error", "An error occured when attempting to perform the requested Animation operation.");
      }
    }

    private bool PlayAnimation()
    {
      return this.Player.PlayAnimation();
    }

    private bool StopAnimation()
    {
      return this.Player.StopAnimation();
    }

    /// <summary>
    /// Determines if the registered Window has an animation content.
    /// </summary>
    /// <param name="window">The window to check.</param>
    private void AttachWindow(IWindow window)
    {
      // Windows that are not players are ignored, and re-attaching the current player skips
      // OnBind, so its event handlers are not subscribed twice.
      IAnimationPlayer player = window as IAnimationPlayer;

      // if window does have an animation, attach commands
      if (player != null && player != this._player)
      {
        this._player = player;

        this.OnBind();
      }
    }
    #endregion
  }
}
