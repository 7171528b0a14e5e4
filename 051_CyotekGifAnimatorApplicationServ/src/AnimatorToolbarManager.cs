/*
 * Builds the application's named toolbars from command types. Initialize runs the base setup, then
 * creates the image, view and project toolbars. Each toolbar is added to the application's command
 * bar collection and filled by a virtual Fill method that a subclass can override. The animation
 * player toolbar is not built by Initialize. The static GetAnimationPlayerToolbar returns the
 * existing bar of that name, or builds one through a fresh manager instance.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.GifAnimator.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class AnimatorToolbarManager : ToolbarManager
  {
    #region Constants

    /// <summary>
    /// Contains the name for the animation player toolbar.
    /// This field is constant.
    /// </summary>
    public const string AnimationPlayerToolbarName = "animationplayer";

    /// <summary>
    /// Contains the name for the image toolbar.
    /// This field is constant.
    /// </summary>
    public const string ImageToolbarName = "image";

    /// <summary>
    /// Contains the project window toolbar.
    /// This field is constant.
    /// </summary>
    public const string ProjectToolbarName = "project";

    /// <summary>
    /// Contains the name for the view toolbar.
    /// This field is constant.
    /// </summary>
    public const string ViewToolbarName = "view";

    #endregion

    #region Constructors

    public AnimatorToolbarManager(IApplication application) 
      : base(application)
    { }

    /// <summary>
    /// Looks the bar up by AnimationPlayerToolbarName first and only builds one on a miss, so
    /// repeated calls return the registered bar instead of adding a duplicate with the same name.
    /// </summary>
    public static ICommandBar GetAnimationPlayerToolbar(IApplication application)
    {
      ICommandBar commandBar;

      // The cast exposes TryGetValue, which is used for the lookup by name.
      if (!((IComponentCollection<ICommandBar>)application.CommandBars).TryGetValue(AnimatorToolbarManager.AnimationPlayerToolbarName, out commandBar))
      {
        // A new manager is created here because this method is static and has no instance to build
        // with.
        commandBar = new AnimatorToolbarManager(application).CreateAnimationPlayerToolbar();
      }

      return commandBar;
    }

    #endregion

    #region Methods


    public virtual ICommandBar CreateAnimationPlayerToolbar()
    {
      ICommandBar toolbar;

      // Unlike the image, view and project bars, this one passes false as the third argument to
      // Add.
      toolbar = this.Application.CommandBars.Add(AnimatorToolbarManager.AnimationPlayerToolbarName, Res.AnimationPlayerToolbarName, false);
      // The bar is registered under its name before its items are filled, so a failure while
      // filling still leaves an empty bar in the collection.
      this.FillAnimationPlayerToolbar(toolbar.Items);

      return toolbar;
    }

    public override void Initialize()
    {
      base.Initialize();

      // Bars are added to the collection in this order: image, view, project.
      this.CreateImageToolbar();
      this.CreateViewToolbar();
      this.CreateProjectToolbar();
    }


    protected virtual ICommandBar CreateImageToolbar()
    {
      ICommandBar toolbar;

      toolbar = this.Application.CommandBars.Add(AnimatorToolbarManager.ImageToolbarName, Res.ImageToolbarName);
      this.FillImageToolbar(toolbar.Items);

      return toolbar;
    }


    protected virtual ICommandBar CreateProjectToolbar()
    {
      ICommandBar toolbar;

      toolbar = this.Application.CommandBars.Add(AnimatorToolbarManager.ProjectToolbarName, Res.ProjectToolbarName);
      this.FillProjectToolbar(toolbar.Items);

      return toolbar;
    }

    protected virtual ICommandBar CreateViewToolbar()
    {
      ICommandBar toolbar;

      toolbar = this.Application.CommandBars.Add(AnimatorToolbarManager.ViewToolbarName, Res.ViewToolbarName);
      this.FillViewToolbar(toolbar.Items);

      return toolbar;
    }

    protected virtual void FillAnimationPlayerToolbar(ICommandBarItems items)
    {
      // This bar adds command instances fetched from Commands, while the other Fill methods add
      // items by command type through the generic Add.
      items.Add(this.Commands.GetCommand<AnimationPlayCommand>());
      items.Add(this.Commands.GetCommand<AnimationStopCommand>());
      // Separates play and stop from the four frame navigation commands that follow.
      items.AddSeparator();
      items.Add(this.Commands.GetCommand<AnimationMoveFirstCommand>());
      items.Add(this.Commands.GetCommand<AnimationMovePreviousCommand>());
      items.Add(this.Commands.GetCommand<AnimationMoveNextCommand>());
      items.Add(this.Commands.GetCommand<AnimationMoveLastCommand>());
    }

    protected virtual void FillImageToolbar(ICommandBarItems items)
    {
      items.Add<EditImageCommand>();
      items.Add<EditGlobalPaletteCommand>(true);
      items.Add<EditLocalPaletteCommand>();
      items.Add<ImageFlipHorizontalCommand>(true);
      items.Add<ImageFlipVerticalCommand>();
    }

    protected virtual void FillProjectToolbar(ICommandBarItems items)
    {
      // Export, add-frame, reordering and preview activation commands are split into groups by
      // separators.
      items.Add<ExportFrameCommand>();
      items.Add<ExportAllFramesCommand>();
      items.AddSeparator();
      items.Add<AddFrameCommand>();
      items.AddSeparator();
      items.Add<MoveFrameUpCommand>();
      items.Add<MoveFrameDownCommand>();
      items.AddSeparator();
      items.Add<ActivateAnimationPreviewWindowCommand>();
    }

    protected virtual void FillViewToolbar(ICommandBarItems items)
    {
      // Toggle commands for the view options follow the split view command.
      items.Add<ViewHorizontalSplitCommand>(true);
      items.Add<ShowTransparencyToggleCommand>();
      items.Add<ShowFrameLabelsToggleCommand>();
      items.Add<ScaleThumbnailsToggleCommand>();
      items.Add<ShowStatusIndicatorsToggleCommand>();
      items.Add<ShowFinalFramesToggleCommand>();
    }

    #endregion
  }
}
