/*
 * Lets the user edit the local palette of a single frame. The frame comes from the first argument
 * or from the current selection. The command's enabled state follows both the selection and the
 * properties of the selected frame. The two handlers that drive this are attached when a project
 * becomes current and detached before it is replaced. Execute sends the frame to the in-app
 * palette editor, or only shows a message in Messagebox mode.
 */
using System;
using System.ComponentModel;
using Cyotek.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class EditLocalPaletteCommand : AnimatorFrameCommand
  {
    #region Constructors

    public EditLocalPaletteCommand(Cyotek.ApplicationServices.IApplication application)
      : base(application, "Edit Local Palette")
    {
      this.Accelerator = 'p';
      this.SmallImageName = "Paintcan-blue-icon";
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.P;
    }

    #endregion Constructors

    #region Properties

    protected override bool ShouldEnable
    {
      // Because && short-circuits, SelectedFrame.Palette is read only when base.ShouldEnable is
      // true.
      get { return base.ShouldEnable && this.Document.SelectedFrame.Palette != null; }
    }

    #endregion Properties

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      Drawing.IAnimationFrame frame;

      base.Execute(commandSource, arguments);

      // With no arguments the selected frame is used; otherwise the first argument is cast, which
      // throws if it is not a frame.
      if (arguments.Length == 0)
      {
        frame = this.Document.SelectedFrame;
      }
      else
      {
        frame = (Drawing.IAnimationFrame)arguments[0];
      }

      if (frame != null)
      {
        // A frame with no local palette gets a warning rather than an editor.
        if (frame.Palette != null)
        {
          // The EditPaletteMode setting picks the path, exactly as it does for the global palette
          // command.
          if (((IGifAnimatorSettings)this.Application.Settings).EditPaletteMode == PaletteEditorShellMode.Messagebox)
          {
            this.EditExternalPalette(frame);
          }
          else
          {
            this.Application.EditFramePalette(frame);
          }
        }
        else
        {
          MessageWindow.Show("The current frame does not have a local palette and therefore cannot be edited. You may need to set the Palette Mode to Manual in the properties pane.", "Edit Local Palette", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }
      }
      else
      {
        MessageWindow.Show("Could not edit palette because no frame is selected.", "Edit Local Palette", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
      }
    }

    protected override void OnProjectChanged()
    {
      Drawing.IAnimation animation = this.Animation;

      // Both subscriptions are skipped when there is no animation. The same null check guards
      // their removal in OnProjectChanging, so the adds and removes stay paired.
      if (animation != null)
      {
        // ItemPropertyChanged fires for any frame in the collection, and the handler below filters
        // it down to the selected frame.
        animation.Frames.ItemPropertyChanged += this.Frames_ItemPropertyChanged;
        this.Document.SelectedFrameChanged += this.Document_SelectedFrameChanged;
      }

      base.OnProjectChanged();
    }

    protected override void OnProjectChanging()
    {
      Drawing.IAnimation animation = this.Animation;

      if (animation != null)
      {
        animation.Frames.ItemPropertyChanged -= this.Frames_ItemPropertyChanged;
        this.Document.SelectedFrameChanged -= this.Document_SelectedFrameChanged;
      }

      base.OnProjectChanging();
    }

    private void EditExternalPalette(Drawing.IAnimationFrame frame)
    {
      MessageWindow.Show("The palette is being edited. Once you have finished with the editing, go back to the application to continue.", "Edit Local Palette", System.Windows.Forms.MessageBoxIcon.Information);
    }

    private void Frames_ItemPropertyChanged(object sender, Cyotek.PropertyChangedEventArgs<Drawing.IAnimationFrame> e)
    {
      // Changes to frames that are not selected cannot affect ShouldEnable, so they are ignored.
      if (e.Item == this.Document.SelectedFrame)
      {
        this.UpdateState();
      }
    }

    private void Document_SelectedFrameChanged(object sender, EventArgs e)
    {
      this.UpdateState();
    }

    #endregion Methods
  }
}
