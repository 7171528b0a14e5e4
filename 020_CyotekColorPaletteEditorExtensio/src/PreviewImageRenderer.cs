/*
 * Renders a palette as a bitmap grid of colour swatches, with optional per-swatch name labels, 1
 * pixel borders and a title. CreateImage first works out the cell size from the swatch size, the
 * widest and tallest label and the border. From that it derives the canvas size from rows,
 * columns, spacing, margins and the title. It then draws the title and walks the grid row by row,
 * calling Swatch for each colour. Swatch fills and outlines the colour and calls Label, which
 * Title also uses. Palette must be assigned before CreateImage is called. Config starts with
 * default settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  internal sealed class PreviewImageRenderer
  {
    #region Fields

    private ColorPalette _currentPalette;

    /// <summary>
    /// Replaceable through Config. A new renderer starts with default settings.
    /// </summary>
    private PreviewImageGeneratorConfigToken _currentToken;

    #endregion

    #region Public Constructors

    public PreviewImageRenderer()
    {
      _currentToken = new PreviewImageGeneratorConfigToken();
    }

    #endregion

    #region Properties

    public ColorPalette Palette
    {
      get { return _currentPalette; }
      set { _currentPalette = value; }
    }

    public PreviewImageGeneratorConfigToken Config
    {
      get { return _currentToken; }
      set { _currentToken = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns null when the computed canvas has no positive area. Otherwise the caller receives a
    /// new bitmap.
    /// </summary>
    public Bitmap CreateImage()
    {
      Bitmap result;
      int totalWidth;
      int totalHeight;
      int cellWidth;
      int cellHeight;
      Size swatchSize;
      int leftMargin;
      int topMargin;
      int swatchBorder;
      bool showTitle;
      bool showLabels;
      int rows;
      int columns;
      Size labelSize;

      labelSize = Size.Empty;
      swatchSize = _currentToken.SwatchSize;
      // calculate base size
      cellWidth = swatchSize.Width;
      cellHeight = swatchSize.Height;
      leftMargin = _currentToken.Margins.Left;
      topMargin = _currentToken.Margins.Top;
      // With a border, every cell grows by 1 pixel on each side, and the fill is inset by the same
      // amount.
      swatchBorder = _currentToken.ShowBorder ? 1 : 0;
      showTitle = !String.IsNullOrEmpty(_currentToken.Title);
      showLabels = _currentToken.ShowLabels;
      rows = _currentToken.Rows;
      columns = _currentToken.Columns;

      // If either count is below 1, both are replaced by the rounded square root of the colour
      // count. For example, 16 colours give a 4 x 4 grid.
      if (rows < 1 || columns < 1)
      {
        rows = Convert.ToInt32(Math.Sqrt(_currentPalette.Count));
        columns = rows;
      }

      if (showLabels)
      {
        int maximumWidth;
        int maximumHeight;
        Size maximumSize;
        TextPosition position;

        maximumWidth = 0;
        maximumHeight = 0;

        position = _currentToken.LabelLayout.Position;

        // The label's MaximumSize limits the axis along which labels sit beside the swatch: width
        // for Left/Right, height for Top/Bottom. The other axis is passed as 0.
        switch (position)
        {
          case TextPosition.Left:
          case TextPosition.Right:
            maximumSize = new Size(_currentToken.LabelLayout.MaximumSize, 0);
            break;
          case TextPosition.Top:
          case TextPosition.Bottom:
            maximumSize = new Size(0, _currentToken.LabelLayout.MaximumSize);
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        // Measures every non-empty colour name and keeps the largest width and height, so all
        // cells share one label size.
        using (GdiContext context = new GdiContext())
        {
          for (int i = 0; i < _currentPalette.Count; i++)
          {
            string label;

            label = _currentPalette[i].Name;

            if (!String.IsNullOrEmpty(label))
            {
              Size textSize;

              textSize = context.MeasureText(label, _currentToken.LabelLayout.Font, maximumSize);

              maximumWidth = Math.Max(maximumWidth, textSize.Width);
              maximumHeight = Math.Max(maximumHeight, textSize.Height);
            }
          }
        }

        // If no colour has a name, labelSize stays empty and each cell is just the swatch.
        if (maximumWidth > 0 && maximumHeight > 0)
        {
          position = _currentToken.LabelLayout.Position;

          switch (position)
          {
            case TextPosition.Left:
            case TextPosition.Right:
              {
                // Side labels widen the cell by the label width plus the offset. Height becomes
                // the larger of the swatch height and the label height plus vertical spacing.
                cellWidth += maximumWidth + _currentToken.LabelLayout.Offset;
                cellHeight = Math.Max(_currentToken.SwatchSize.Height, maximumHeight + _currentToken.Spacing.Height);
                labelSize = new Size(maximumWidth, cellHeight);
                break;
              }
            case TextPosition.Top:
            case TextPosition.Bottom:
              {
                // Example: a 16x16 swatch with a widest label of 40 pixels, a tallest label of 12
                // and spacing 10 gives a cell 50 wide (max(16, 40 + 10)) and 29 tall (16 + 12 +
                // offset 1).
                cellWidth = Math.Max(_currentToken.SwatchSize.Width, maximumWidth + _currentToken.Spacing.Width);
                cellHeight += maximumHeight + _currentToken.LabelLayout.Offset;
                labelSize = new Size(cellWidth, maximumHeight);
                break;
              }
            default:
              throw new ArgumentOutOfRangeException();
          }
        }
        else
        {
          labelSize = Size.Empty;
        }
      }

      // Continuing the example with borders on, the cell becomes 52 x 31.
      cellWidth += swatchBorder * 2;
      cellHeight += swatchBorder * 2;

      // With 4 columns, 4 x 52 + 3 x 10 + 0 margin gives a width of 238. With an empty palette and
      // no margins, rows and columns are 0, so the width is -10 and the method returns null.
      totalWidth = (columns * cellWidth) + ((columns - 1) * _currentToken.Spacing.Width) + _currentToken.Margins.Horizontal;
      totalHeight = (rows * cellHeight) + ((rows - 1) * _currentToken.Spacing.Height) + _currentToken.Margins.Vertical;

      if (showTitle)
      {
        using (GdiContext context = new GdiContext())
        {
          Size titleSize;
          TextPosition position;
          Size maximumSize;

          position = _currentToken.TitleLayout.Position;

          switch (position)
          {
            case TextPosition.Left:
            case TextPosition.Right:
              maximumSize = new Size(_currentToken.LabelLayout.MaximumSize, 0);
              break;
            case TextPosition.Top:
            case TextPosition.Bottom:
              maximumSize = new Size(0, _currentToken.LabelLayout.MaximumSize);
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }

          titleSize = context.MeasureText(_currentToken.Title, _currentToken.TitleLayout.Font, maximumSize);

          switch (position)
          {
            // A Left or Top title also moves the grid origin past the title and its offset. A
            // Right or Bottom title only enlarges the canvas.
            case TextPosition.Left:
              {
                totalWidth += _currentToken.TitleLayout.Offset + titleSize.Width;
                leftMargin += _currentToken.TitleLayout.Offset + titleSize.Width;
                break;
              }
            case TextPosition.Right:
              {
                totalWidth += _currentToken.TitleLayout.Offset + titleSize.Width;
                break;
              }
            case TextPosition.Top:
              {
                totalHeight += _currentToken.TitleLayout.Offset + titleSize.Height;
                topMargin += _currentToken.TitleLayout.Offset + titleSize.Height;
                break;
              }
            case TextPosition.Bottom:
              {
                totalHeight += _currentToken.TitleLayout.Offset + titleSize.Height;
                break;
              }
            default:
              throw new ArgumentOutOfRangeException();
          }
        }
      }

      if (totalWidth > 0 && totalHeight > 0)
      {
        int swatchCounter;

        swatchCounter = 0;

        result = new Bitmap(totalWidth, totalHeight, PixelFormat.Format32bppArgb);

        using (Graphics gfx = Graphics.FromImage(result))
        {
          // The canvas is cleared to the background colour, which Label also uses in place of a
          // transparent label background.
          gfx.Clear(_currentToken.BackgroundColor);
          gfx.SmoothingMode = SmoothingMode.Default;

          if (showTitle)
          {
            // The title is drawn first, inside the margins, and is positioned by TitleLayout
            // through Label.
            Title(gfx, totalWidth, totalHeight);
          }

          int y = topMargin;

          for (int row = 0; row < rows; row++)
          {
            int x = leftMargin;

            // x advances only when a swatch is drawn, so once the palette runs out the remaining
            // cells are left as background.
            for (int column = 0; column < columns; column++)
            {
              if (swatchCounter < _currentPalette.Count)
              {
                Swatch(gfx, swatchCounter, x, y, cellWidth, cellHeight, labelSize, swatchBorder);
                swatchCounter++;
                x += cellWidth + _currentToken.Spacing.Width;
              }
            }

            y += cellHeight + _currentToken.Spacing.Height;
          }
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Draws text into a box. An empty labelSize means the text is measured here: a side label
    /// takes its measured width and the full box height, and a top or bottom label takes the full
    /// box width and its measured height. A non-empty labelSize is used as given.
    /// </summary>
    private void Label(Graphics gfx, string label, int swatchX, int swatchY, int swatchWidth, int swatchHeight, TextLayout layout, Size labelSize)
    {
      if (!String.IsNullOrEmpty(label))
      {
        using (GdiContext paint = new GdiContext(gfx))
        {
          int labelWidth;
          int labelHeight;

          if (labelSize.IsEmpty)
          {
            labelSize = paint.MeasureText(label, layout.Font);

            switch (layout.Position)
            {
              case TextPosition.Left:
              case TextPosition.Right:
                labelWidth = labelSize.Width;
                labelHeight = swatchHeight;
                break;
              case TextPosition.Top:
              case TextPosition.Bottom:
                labelWidth = swatchWidth;
                labelHeight = labelSize.Height;
                break;
              default:
                throw new ArgumentException();
            }
          }
          else
          {
            labelWidth = labelSize.Width;
            labelHeight = labelSize.Height;
          }

          int labelX;
          int labelY;

          // Left and Top labels start at the box origin. Right and Bottom labels are pushed to the
          // far edge. Top and Bottom labels always span the full box width.
          switch (layout.Position)
          {
            case TextPosition.Left:
              labelX = swatchX;
              labelY = swatchY;
              break;
            case TextPosition.Right:
              labelX = swatchX + swatchWidth - labelWidth;
              labelY = swatchY;
              break;
            case TextPosition.Top:
              labelWidth = swatchWidth;
              labelX = swatchX;
              labelY = swatchY;
              break;
            case TextPosition.Bottom:
              labelWidth = swatchWidth;
              labelX = swatchX;
              labelY = swatchY + swatchHeight - labelHeight;
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }

          Color backColor;

          backColor = layout.BackColor;

          // A transparent or empty label background is replaced by the canvas background colour
          // before drawing.
          if (backColor.IsEmpty || backColor.A == 0)
          {
            backColor = _currentToken.BackgroundColor;
          }

          paint.DrawString(label, layout.Font, labelX, labelY, labelWidth, labelHeight, layout.TextColor, backColor, layout.Alignment, layout.LineAlignment, layout.AntiAlias);
        }
      }
    }

    /// <summary>
    /// x and y are the cell origin, and swatchWidth and swatchHeight are the full cell size,
    /// including label space and border. The colour fill is placed on the side away from the label.
    /// For example, with a Left label, the swatch sits flush with the cell's right edge.
    /// </summary>
    private void Swatch(Graphics gfx, int index, int x, int y, int swatchWidth, int swatchHeight, Size labelSize, int swatchBorder)
    {
      int swatchX;
      int swatchY;
      bool showLabels;

      showLabels = _currentToken.ShowLabels;

      if (showLabels)
      {
        switch (_currentToken.LabelLayout.Position)
        {
          case TextPosition.Left:
            swatchX = x + swatchWidth - (_currentToken.SwatchSize.Width + (swatchBorder * 2));
            swatchY = y;
            break;
          case TextPosition.Right:
            swatchX = x;
            swatchY = y;
            break;
          case TextPosition.Top:
            swatchX = x;
            swatchY = y + swatchHeight - (_currentToken.SwatchSize.Height + (swatchBorder * 2));
            break;
          case TextPosition.Bottom:
            swatchX = x;
            swatchY = y;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
      else
      {
        swatchX = x;
        swatchY = y;
      }

      // Moves the fill inside the border ring.
      swatchX += swatchBorder;
      swatchY += swatchBorder;

      using (Brush fill = new SolidBrush(_currentPalette[index].ToColor()))
      {
        gfx.FillRectangle(fill, swatchX, swatchY, _currentToken.SwatchSize.Width, _currentToken.SwatchSize.Height);
      }

      if (_currentToken.ShowBorder)
      {
        using (Pen pen = new Pen(_currentToken.BorderColor))
        {
          // Starts one pixel outside the fill. A 1 pixel pen outlines Width + border pixels, so it
          // wraps the fill exactly.
          gfx.DrawRectangle(pen, swatchX - swatchBorder, swatchY - swatchBorder, _currentToken.SwatchSize.Width + swatchBorder, _currentToken.SwatchSize.Height + swatchBorder);
        }
      }

      if (showLabels)
      {
        // The label receives the whole cell, and its Position pushes it to the side opposite the
        // swatch.
        this.Label(gfx, _currentPalette[index].Name, x, y, swatchWidth, swatchHeight, _currentToken.LabelLayout, labelSize);
      }
    }

    /// <summary>
    /// Passes the canvas area inside the margins as the box, with an empty size so that Label
    /// measures the title itself.
    /// </summary>
    private void Title(Graphics gfx, int width, int height)
    {
      this.Label(gfx, _currentToken.Title, _currentToken.Margins.Left, _currentToken.Margins.Top, width - _currentToken.Margins.Horizontal, height - _currentToken.Margins.Vertical, _currentToken.TitleLayout, Size.Empty);
    }

    #endregion
  }
}
