using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// Adds the file information and frame duration fields that the animation documents write to
  /// the status bar, directly after the image frame item.
  /// </summary>
  public class AnimatorStatusbarManager : StatusbarManager
  {
    #region Constructors

    public AnimatorStatusbarManager(IApplication application) : base(application)
    {
    }

    #endregion Constructors

    #region Methods

    public override void Initialize()
    {
      int index;

      base.Initialize();

      ICommandBarItems items;

      items = this.Application.StatusItems;
      // If the image frame item is not found, IndexOf gives -1 and the fields are inserted at the
      // start, from index 0.
      index = items.IndexOf(AppCommandKeys.CommandImageFrame);

      // The pre-increment puts each field immediately after the one before, so the order is frame
      // item, file information, total duration, frame duration.
      items.Insert(++index, "FileInformation", string.Empty);
      items.Insert(++index, "TotalFrameDuration", string.Empty);
      items.Insert(++index, "StatusItemFrameDuration", string.Empty);
    }

    #endregion Methods
  }
}
