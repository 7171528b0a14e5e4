/*
 * Prints a colour palette as a grid of swatch cards through a System.Drawing PrintDocument. The
 * constructor wires the document's BeginPrint and PrintPage events. BeginPrint resets the print
 * position, loads preset settings when none are set, names the document and measures the fonts
 * into cached layout fields. Each PrintPage call then draws the title and as many cards as fit,
 * and the next page continues from the shared item index. A caller sets ColorPalette, and
 * optionally Settings and Title, before printing through Document.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using Cyotek.ApplicationServices.ResourceManager;

namespace Cyotek.ColorPaletteEditor
{
    public sealed class SwatchPrinter
    {
        #region Constants

        /// <summary>
        /// Preset category passed to PresetManager when no settings have been assigned before
        /// printing.
        /// </summary>
        public static readonly string PresetCategory = "Print Settings";

        #endregion

        #region Fields

        private readonly PrintDocument _document;

        private ColorPalette _palette;

        /// <summary>
        /// Index of the next palette entry to draw. It persists across PrintPage calls so each page
        /// resumes where the previous one stopped, and BeginPrint resets it to zero.
        /// </summary>
        private int _printItemIndex;

        private PrintSettings _settings;

        /// <summary>
        /// Layout values computed by PrepareLayout from the current fonts: the vertical step
        /// between the two label lines, and the horizontal offset of the values from the labels.
        /// </summary>
        private int _swatchLineY;

        private int _swatchTextY;

        private string _templateFileName;

        /// <summary>
        /// Vertical space reserved under the title, 1.4 times the measured title font height.
        /// </summary>
        private int _titleHeight;

        /// <summary>
        /// Outer height and width of one swatch card, padding included; both drive the row-wrapping
        /// and page-break tests.
        /// </summary>
        private int _totalHeight;

        private int _totalWidth;

        #endregion

        #region Constructors

        public SwatchPrinter()
        {
            // The document is created once and its handlers are attached here, so each print of it
            // raises BeginPrint before any PrintPage.
            _document = new PrintDocument();
            _document.BeginPrint += this.DocumentBeginPrintHandler;
            _document.PrintPage += this.DocumentPrintPageHandler;
        }

        #endregion

        #region Properties

        public ColorPalette ColorPalette
        {
            get { return _palette; }
            set { _palette = value; }
        }

        [Browsable(false)]
        public PrintDocument Document
        {
            get { return _document; }
        }

        public PrintSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        /// <summary>
        /// Holds the palette file path; GetPrintDocumentName reduces it to a file name for the
        /// document name and the printed title.
        /// </summary>
        public string Title
        {
            get { return _templateFileName; }
            set { _templateFileName = value; }
        }

        #endregion

        #region Methods

        private string GetPrintDocumentName()
        {
            // Falls back to the translated word Document when no file name is set; otherwise it
            // keeps just the file part, so c:\palettes\web.gpl becomes web.gpl.
            return string.IsNullOrEmpty(_templateFileName) ? TranslationProvider.Translate("Document") : Path.GetFileName(_templateFileName);
        }

        private void PrepareLayout()
        {
            Size size;
            Size headerSize;
            Size bodySize;

            // Only the measured height of this sample is used, scaled by 1.4 to leave a gap below
            // the title.
            size = TextRenderer.MeasureText("WqjItcRj99+429", _settings.TitleFont);
            _titleHeight = Convert.ToInt32(size.Height * 1.4f);

            headerSize = TextRenderer.MeasureText("Hex:", _settings.HeaderFont);
            bodySize = TextRenderer.MeasureText("RGB:", _settings.BodyFont);

            // The body text height is the gap between the two label lines, and the width of "Hex:"
            // in the header font is how far the values sit to the right of the labels.
            _swatchLineY = bodySize.Height;
            _swatchTextY = headerSize.Width;

            // Card width is the measured width of the body label plus padding on both sides.
            _totalWidth = bodySize.Width + (_settings.Padding * 2);

            // Worked example: with a body text height of 17, padding 12 and swatch height 100, a
            // card is 17*2 + 12*3 + 100 = 170 high, holding the swatch and two text lines with
            // padding above, between and below.
            _totalHeight = bodySize.Height * 2 + (_settings.Padding * 3) + _settings.SwatchHeight;
        }

        private void DocumentBeginPrintHandler(object sender, PrintEventArgs e)
        {
            // Resetting the index lets the same document be printed again from the first swatch.
            _printItemIndex = 0;

            if (_settings == null)
            {
                // Settings are only loaded when none were assigned, and the loaded preset is kept
                // for later prints.
                _settings = PresetManager.GetPreset<PrintSettings>(PresetCategory);
            }

            // The title is overwritten on every print with the document name, replacing any value
            // already in the settings.
            _settings.Title = this.GetPrintDocumentName();

            // Layout must be measured after settings are resolved because it reads their fonts,
            // padding and swatch height.
            this.PrepareLayout();
            this.Document.DocumentName = this.Settings.Title;
        }

        private void DocumentPrintPageHandler(object sender, PrintPageEventArgs e)
        {
            int padding = _settings.Padding;
            int x;
            int y;
            bool exceeded;

            e.Graphics.SmoothingMode = SmoothingMode.None;
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            x = e.MarginBounds.X;
            y = e.MarginBounds.Y;

            // With an empty palette the loop never runs, so only the title is drawn and
            // HasMorePages ends false.
            int count = _palette.Count;

            using (Brush textBrush = new SolidBrush(_settings.TextColor))
            {
                using (Pen borderPen = new Pen(_settings.BorderColor))
                {
                    using (Pen innerBorderPen = new Pen(_settings.InnerBorderColor))
                    {
                        // The title is drawn at the top-left margin on every page, and cards start
                        // below the reserved title height.
                        e.Graphics.DrawString(_settings.Title, _settings.TitleFont, textBrush, x, y);

                        y += _titleHeight;

                        exceeded = false;

                        // Cards are laid out left to right; the loop stops when every entry is
                        // drawn or a wrapped row would cross the bottom margin.
                        while (!exceeded && (_printItemIndex < count))
                        {
                            if ((_printItemIndex < count) && ((x + _totalWidth) > e.MarginBounds.Right))
                            {
                                // X overflow, new row
                                x = e.MarginBounds.X;
                                y += (_totalHeight + padding);

                                // Only a wrapped row is tested against the bottom margin; setting
                                // the flag leaves the current item undrawn so the next page starts
                                // with it.
                                if ((y + _totalHeight) > e.MarginBounds.Bottom)
                                {
                                    exceeded = true;
                                }
                            }

                            if (!exceeded)
                            {
                                // draw border
                                int swatchX;
                                int swatchY;
                                int bodyX;
                                int bodyY;
                                Color swatchColor;

                                swatchX = x + padding;
                                swatchY = y + padding;
                                bodyX = x + padding;
                                // Label text starts one padding below the bottom edge of the
                                // swatch.
                                bodyY = y + _settings.SwatchHeight + (padding * 2);
                                swatchColor = _palette[_printItemIndex].ToColor();

                                // The outer card border is drawn first, then the filled swatch and
                                // its inner border, inset by padding on each side.
                                e.Graphics.DrawRectangle(borderPen, x, y, _totalWidth, _totalHeight);

                                // draw swatch and border
                                using (Brush swatchBrush = new SolidBrush(swatchColor))
                                {
                                    e.Graphics.FillRectangle(swatchBrush, swatchX, swatchY, _totalWidth - (padding * 2), _settings.SwatchHeight);
                                }

                                e.Graphics.DrawRectangle(innerBorderPen, swatchX, swatchY, _totalWidth - (padding * 2), _settings.SwatchHeight);

                                // draw labels
                                e.Graphics.DrawString("Hex:", _settings.HeaderFont, textBrush, bodyX, bodyY);
                                e.Graphics.DrawString("RGB:", _settings.HeaderFont, textBrush, bodyX, bodyY + _swatchLineY);
                                // Values are drawn at the label's x plus the header label width
                                // measured in PrepareLayout, on the same two lines as the labels.
                                e.Graphics.DrawString(ColorTranslator.ToHtml(swatchColor), _settings.BodyFont, textBrush, swatchX + _swatchTextY, bodyY + _swatchLineY);
                                e.Graphics.DrawString(swatchColor.R + ", " + swatchColor.G + ", " + swatchColor.B, _settings.BodyFont, textBrush, swatchX + _swatchTextY, bodyY);

                                // Advances one card width plus a padding gap, and moves to the
                                // next entry only after the current one is drawn.
                                x += _totalWidth + padding;
                                _printItemIndex++;
                            }
                        }
                    }
                }
            }

            // Another page is requested only when space ran out; PrintPage is then raised again
            // with _printItemIndex still pointing at the undrawn entry.
            e.HasMorePages = exceeded;
        }

        #endregion
    }
}
