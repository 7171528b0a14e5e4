/*
 * Base for commands that act on the selected palette color. The sealed Execute checks the selected
 * index against 0 and Count - 1, passes only a valid index to the abstract overload, and beeps
 * otherwise. Enabled follows the same check and is recomputed at initialization and on each change
 * of the selected index.
 */
using System.Media;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [Localizable(true)]
  public abstract class SwatchCommand : PaletteCommand
  {
    #region Constructors

    protected SwatchCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Methods

    protected abstract void Execute(ColorPalette palette, int index);

    public sealed override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IPaletteEditorApplication app;

      base.Execute(commandSource, arguments);

      app = this.Application;

      {
        ColorPalette palette = app.Palette;
        int index = app.SelectedColorIndex;

        // With five colors, an index of -1 or 5 fails this check and beeps.
        if (index.Between(0, palette.Count - 1))
        {
          this.Execute(palette, index);
        }
        else
        {
          SystemSounds.Beep.Play();
        }
      }
    }

    /// <inheritdoc />
    protected override void OnInitialize(StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      this.Application.SelectedColorIndexChanged += this.NotifySelectedColorIndexChanged;

      this.UpdatePropertyState();
    }

    private void NotifySelectedColorIndexChanged(object sender, System.EventArgs e)
    {
      this.UpdatePropertyState();
    }

    private void UpdatePropertyState()
    {
      IPaletteEditorApplication app;

      app = this.Application;

      {
        ColorPalette palette = app.Palette;

        // A missing palette disables the command before its Count is read.
        this.Enabled = palette != null && app.SelectedColorIndex.Between(0, palette.Count - 1);
      }
    }

    #endregion
  }
}
