/*
 * Lets the user edit the animation's global palette. The command is enabled only while that
 * palette exists, and it re-checks this whenever the animation raises PropertyChanged. The handler
 * is attached in OnProjectChanged and detached in OnProjectChanging, so it always follows the
 * current animation. Execute either shows an informational message or opens the in-app editor,
 * depending on the EditPaletteMode setting.
 */
using System.ComponentModel;
using Cyotek.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class EditGlobalPaletteCommand : AnimatorCommand
  {
    #region Constructors

    public EditGlobalPaletteCommand(Cyotek.ApplicationServices.IApplication application)
      : base(application, "Edit Global Palette")
    {
      this.Accelerator = 'l';
      this.SmallImageName = "Paintcan-icon";
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.G;
    }

    #endregion Constructors

    #region Properties

    protected override bool ShouldEnable
    {
      get { return base.ShouldEnable && this.Animation.Palette != null; }
    }

    #endregion Properties

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      Drawing.IAnimation animation = this.Animation;

      // Execute checks the palette again because it can run without the enabled state having been
      // refreshed.
      if (animation != null && animation.Palette != null)
      {
        // In Messagebox mode the only action is the informational message in EditExternalPalette;
        // any other mode opens the editor through the application.
        if (((IGifAnimatorSettings)this.Application.Settings).EditPaletteMode == PaletteEditorShellMode.Messagebox)
        {
          this.EditExternalPalette();
        }
        else
        {
          this.Application.EditGlobalPalette(animation);
        }
      }
      else
      {
        MessageWindow.Show("The animation donest not have a Global palette. You may need to set the [Project] | [Palette Mode] to Auto or Manual in the properties pane.", "Edit Global Palette", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
      }
    }

    protected override void OnProjectChanged()
    {
      this.Animation.PropertyChanged += this.Animation_PropertyChanged;
      this.UpdateState();

      base.OnProjectChanged();
    }

    protected override void OnProjectChanging()
    {
      // The handler is removed before the project switches, so the old animation no longer calls
      // UpdateState on this command.
      this.Animation.PropertyChanged -= this.Animation_PropertyChanged;

      base.OnProjectChanging();
    }

    private void Animation_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.UpdateState();
    }

    private void EditExternalPalette()
    {
      MessageWindow.Show("The global animation palette is being edited. Once you have finished with the editing, go back to the application to continue.", "Edit Global Palette", System.Windows.Forms.MessageBoxIcon.Information);
    }

    #endregion Methods
  }
}
