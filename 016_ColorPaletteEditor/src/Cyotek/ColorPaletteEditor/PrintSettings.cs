using System.Drawing;
using Cyotek.Text;

namespace Cyotek.ColorPaletteEditor
{
    /// <summary>
    /// Layout and appearance options for printing a palette as swatches; all sizes are in the units
    /// of the print Graphics.
    /// </summary>
    public sealed class PrintSettings
    {
        #region Fields

        private Font _bodyFont;

        private Color _borderColor;

        private Font _headerFont;

        private Color _innerBorderColor;

        private int _padding;

        private int _swatchHeight;

        private Color _textColor;

        private string _title;

        private Font _titleFont;

        #endregion

        #region Constructors

        public PrintSettings()
        {
            // Defaults mirror a typical preset; the header font derives from the body font so both
            // share a family and size.
            _titleFont = FontFactory.Create("Segoe UI", 22, FontStyle.Bold);
            _bodyFont = FontFactory.Create("Segoe UI", 10);
            _headerFont = FontFactory.Create(_bodyFont, FontStyle.Bold);
            _borderColor = Color.FromArgb(217, 217, 217);
            _innerBorderColor = Color.FromArgb(230, 230, 230);
            _padding = 12;
            _swatchHeight = 100;
            _textColor = Color.FromArgb(76, 76, 76);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the body font.
        /// </summary>
        /// <value>
        /// The body font.
        /// </value>
        public Font BodyFont
        {
            get { return _bodyFont; }
            set { _bodyFont = value; }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Gets or sets the header font.
        /// </summary>
        /// <value>
        /// The header font.
        /// </value>
        public Font HeaderFont
        {
            get { return _headerFont; }
            set { _headerFont = value; }
        }

        /// <summary>
        /// Gets or sets the color of the inner border.
        /// </summary>
        /// <value>
        /// The color of the inner border.
        /// </value>
        public Color InnerBorderColor
        {
            get { return _innerBorderColor; }
            set { _innerBorderColor = value; }
        }

        /// <summary>
        /// Gets or sets the padding width.
        /// </summary>
        /// <value>
        /// The padding.
        /// </value>
        public int Padding
        {
            get { return _padding; }
            set { _padding = value; }
        }

        /// <summary>
        /// Gets or sets the height of the swatch.
        /// </summary>
        /// <value>
        /// The height of the swatch.
        /// </value>
        public int SwatchHeight
        {
            get { return _swatchHeight; }
            set { _swatchHeight = value; }
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text.
        /// </value>
        public Color TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }

        /// <summary>
        /// Gets or sets the document title. Uses a template to generate the title dynamically based on the palette.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        [JsonExclude]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Gets or sets the title font.
        /// </summary>
        /// <value>
        /// The title font.
        /// </value>
        public Font TitleFont
        {
            get { return _titleFont; }
            set { _titleFont = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a shallow copy: the Font instances are shared rather than recreated, so
        /// disposing a font in the copy also affects the source.
        /// </summary>
        public PrintSettings Clone()
        {
            // Title is copied too, although the printer overwrites it from the file name at the
            // start of each print job.
            return new PrintSettings()
            {
                HeaderFont = _headerFont,
                TitleFont = _titleFont,
                BodyFont = _bodyFont,
                BorderColor = _borderColor,
                InnerBorderColor = _innerBorderColor,
                Padding = _padding,
                SwatchHeight = _swatchHeight,
                TextColor = _textColor,
                Title = _title
            };
        }

        #endregion
    }
}
