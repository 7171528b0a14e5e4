/*
 * Renders the open palette as a grid of 16-pixel squares, 16 to a row, and copies the bitmap to
 * the clipboard through ClipboardHelpers. Nothing happens when no palette is open or the palette
 * has no colours.
 */
using System.Drawing;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Client
{
  /// <summary>
  /// Copies the palette to the clipboard as an image of its swatches, 16 to a row.
  /// </summary>
  public sealed class EditorCopyImageCommand : ApplicationCommand<IPaletteEditorApplication>
  {
    #region Constants

    private const int CellSize = 16;

    private const int Columns = 16;

    #endregion

    #region Constructors

    public EditorCopyImageCommand()
      : base(nameof(EditorCopyImageCommand))
    {
      this.Text = "Copy &Image";
      this.SmallImageName = "EditorCopyImage16.png";
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      ColorPalette palette;

      base.Execute(commandSource, arguments);

      palette = this.Application.Palette;

      if (palette != null && palette.Count != 0)
      {
        // The width is fixed at 256 pixels and the height rounds the row count up: 20 colours give
        // (20 + 15) / 16 = 2 rows, so 32 pixels. The empty check above keeps the height from being
        // zero, which Bitmap refuses.
        using (Bitmap image = new Bitmap(Columns * CellSize, ((palette.Count + Columns - 1) / Columns) * CellSize))
        {
          using (Graphics g = Graphics.FromImage(image))
          {
            for (int i = 0; i < palette.Count; i++)
            {
              using (Brush brush = new SolidBrush(palette[i].ToColor()))
              {
                // Colour i goes to column i % 16 and row i / 16, so colour 17 lands at (16, 16).
                // Cells of the last row past the final colour are left unpainted.
                g.FillRectangle(brush, (i % Columns) * CellSize, (i / Columns) * CellSize, CellSize, CellSize);
              }
            }
          }

          ClipboardHelpers.CopyImage(image);
        }
      }
    }

    #endregion
  }
}
