/*
 * Duplicates every selected frame and inserts the clones as one block right after the selected
 * frame, or at the end when nothing is selected. The insert index advances after each insert, so
 * the clones keep their selection order.
 */
namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class DuplicateFrameCommand : AnimatorFrameCommand
  {
    #region Constructors

    public DuplicateFrameCommand(Cyotek.ApplicationServices.IApplication application)
      : base(application, "Duplicate Image")
    {
      this.Accelerator = 'd';
      this.SmallImageName = "Actions-view-duplicate-icon";
      this.ShortcutKeys = Keys.Control | Keys.D;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      int index;

      if (this.Document.SelectedFrame != null)
      {
        index = this.Animation.Frames.IndexOf(this.Document.SelectedFrame) + 1;
      }
      else
      {
        index = this.Animation.Frames.Count;
      }

      // The selection is copied to an array before inserting. For example, with SelectedFrame at
      // index 2 and two frames selected, the clones land at indexes 3 and 4.
      Drawing.IAnimationFrame[] frames = this.Document.SelectedFrames.ToArray();

      for (int i = 0; i < frames.Length; i++)
      {
        this.Animation.Frames.Insert(index, frames[i].Clone());
        index++;
      }
    }

    #endregion Methods
  }
}
