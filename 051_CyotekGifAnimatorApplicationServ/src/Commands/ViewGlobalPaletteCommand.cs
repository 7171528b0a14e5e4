/*
 * Shows the animation's global palette in a palette dialog and enables the command only while a
 * palette exists. While a project is open, it listens to the animation's property change
 * notifications and rechecks its enabled state on every change.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Drawing;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ViewGlobalPaletteCommand : AnimatorCommand
  {
    #region Constructors

    public ViewGlobalPaletteCommand(IApplication application)
  : base(application, "ViewGlobalPalette")
    {
      this.Accelerator = 'l';
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.G;
      this.SmallImageName = ImageResources.Icons.Commands.ImageProps16;
    }

    #endregion Constructors

    #region Properties

    protected override bool ShouldEnable
    {
      get { return base.ShouldEnable && this.Animation.Palette != null; }
    }

    #endregion Properties

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IAnimation animation;

      base.Execute(commandSource, arguments);

      animation = this.Animation;

      // Execute checks for the palette itself rather than relying on the enabled state, and shows
      // a warning when there is none.
      if (animation.Palette == null)
        MessageWindow.Show("No global palette in this image.", "No Global Palette", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      else
      {
        using (ViewColorPaletteDialog dialog = new ViewPaletteDialog(animation.Palette) { Text = "Global Palette" })
          dialog.Run();
      }
    }

    protected override void OnProjectChanged()
    {
      ((INotifyPropertyChanged)this.Animation).PropertyChanged += this.this_PropertyChanged;
      // Refreshing right after subscribing makes the enabled state match the new animation before
      // any change event arrives.
      this.UpdateState();

      base.OnProjectChanged();
    }

    /// <summary>
    /// Detaches the handler that OnProjectChanged attached, so that changes to this animation stop
    /// updating the command.
    /// </summary>
    protected override void OnProjectChanging()
    {
      ((INotifyPropertyChanged)this.Animation).PropertyChanged -= this.this_PropertyChanged;

      base.OnProjectChanging();
    }

    /// <summary>
    /// Reacts to any property change, not only the palette, because it simply recomputes
    /// ShouldEnable.
    /// </summary>
    private void this_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.UpdateState();
    }

    #endregion Methods
  }
}
