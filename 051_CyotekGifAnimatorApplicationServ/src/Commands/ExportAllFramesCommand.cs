/*
 * Opens the export dialog for the whole current animation. The command is enabled only while the
 * animation holds at least one frame. It re-evaluates that on every change to the frame
 * collection, so adding the first frame or removing the last one toggles the command.
 */
namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ExportAllFramesCommand : AnimatorCommand
  {
    #region Constructors

    public ExportAllFramesCommand(Cyotek.ApplicationServices.IApplication application)
      : base(application, "Export all Frames")
    {
      this.Accelerator = 't';
      this.SmallImageName = "Image-multiple-export-icon";
    }

    #endregion Constructors

    #region Properties

    protected override bool ShouldEnable
    {
      get { return base.ShouldEnable && this.Animation.Frames.Count > 0; }
    }

    #endregion Properties

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The using block disposes the dialog once Run returns.
      using (Cyotek.GifAnimator.Windows.Forms.ExportFramesDialog dialog = new Cyotek.GifAnimator.Windows.Forms.ExportFramesDialog(this.Animation))
      {
        dialog.Run();
      }
    }

    protected override void OnProjectChanged()
    {
      // The base handler runs first. Then the collection handler is attached, and UpdateState sets
      // the initial enabled state for the new animation.
      base.OnProjectChanged();

      Drawing.IAnimation animation = this.Animation;

      if (animation != null)
      {
        animation.Frames.CollectionChanged += this.Frames_CollectionChanged;
      }

      this.UpdateState();
    }

    private void Frames_CollectionChanged(object sender, Cyotek.Collections.ObservableCollectionChangedEventArgs<Drawing.IAnimationFrame> e)
    {
      this.UpdateState();
    }

    #endregion Methods
  }
}
