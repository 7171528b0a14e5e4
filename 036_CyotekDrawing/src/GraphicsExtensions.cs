using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Cyotek.Drawing
{
    /// <summary>
    /// Provides additional methods for Graphics instances.
    /// </summary>
    public static class GraphicsExtensions
    {
        #region Methods

        /// <summary>
        /// Draws an image using the specified image as a grayscale image.
        /// </summary>
        /// <param name="g">The Graphics instance used to perform the drawing.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="rect">The rectangle to draw the image within.</param>
        public static void DrawGrayscaledImage(this Graphics g, Image image, Rectangle rect)
        {
            if (image != null)
            {
                ImageAttributes imageAttributes;

                imageAttributes = new ImageAttributes();
                ColorMatrix grayScaleMatrix = new ColorMatrix();

                // Every element is cleared first because a new ColorMatrix starts as the identity
                // matrix.
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        grayScaleMatrix[i, j] = 0;
                    }
                }

                // Each row of the matrix weights one input channel, so every output colour channel
                // receives 0.299 R + 0.587 G + 0.114 B. For pure red (255,0,0) this gives about 76
                // in every channel.
                grayScaleMatrix[0, 0] = 0.299f;
                grayScaleMatrix[0, 1] = 0.299f;
                grayScaleMatrix[0, 2] = 0.299f;

                grayScaleMatrix[1, 0] = 0.587f;
                grayScaleMatrix[1, 1] = 0.587f;
                grayScaleMatrix[1, 2] = 0.587f;

                grayScaleMatrix[2, 0] = 0.114f;
                grayScaleMatrix[2, 1] = 0.114f;
                grayScaleMatrix[2, 2] = 0.114f;

                // Alpha passes through unchanged. The fifth row and column hold the translation
                // terms, which stay zero apart from this element.
                grayScaleMatrix[3, 3] = 1;
                grayScaleMatrix[4, 4] = 1;

                imageAttributes.SetColorMatrix(grayScaleMatrix);

                // The full image is scaled into rect. When image is null nothing is drawn and no
                // exception is thrown.
                g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
            }
        }

        /// <summary>
        /// Draws a grid inside the specified rectangle.
        /// </summary>
        /// <param name="graphics">The Graphics instance used to perform the drawing.</param>
        /// <param name="left">The left position.</param>
        /// <param name="top">The top position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="horizontalStep">The horizontal step.</param>
        /// <param name="verticalStep">The vertical step.</param>
        public static void DrawGrid(this Graphics graphics, float left, float top, float width, float height, float horizontalStep, float verticalStep)
        {
            graphics.DrawGrid(left, top, width, height, horizontalStep, verticalStep, 0, 0);
        }

        /// <summary>
        /// Draws a grid inside the specified rectangle.
        /// </summary>
        /// <param name="graphics">The Graphics instance used to perform the drawing.</param>
        /// <param name="rectangle">The boundary of the grid.</param>
        /// <param name="step">The size of the individual cells to draw.</param>
        public static void DrawGrid(this Graphics graphics, RectangleF rectangle, SizeF step)
        {
            graphics.DrawGrid(rectangle, step, Color.Gray);
        }

        /// <summary>
        /// Draws a grid inside the specified rectangle.
        /// </summary>
        /// <param name="graphics">The Graphics instance used to perform the drawing.</param>
        /// <param name="rectangle">The boundary of the grid.</param>
        /// <param name="step">The size of the individual cells to draw.</param>
        /// <param name="pen">The Pen to use to draw the grid.</param>
        public static void DrawGrid(this Graphics graphics, RectangleF rectangle, SizeF step, Pen pen)
        {
            graphics.DrawGrid(rectangle, step, PointF.Empty, pen);
        }

        /// <summary>
        /// Draws a grid inside the specified rectangle.
        /// </summary>
        /// <param name="graphics">The Graphics instance used to perform the drawing.</param>
        /// <param name="rectangle">The boundary of the grid.</param>
        /// <param name="step">The size of the individual cells to draw.</param>
        /// <param name="offset">Offset of the grid.</param>
        /// <param name="pen">The Pen to use to draw the grid.</param>
        public static void DrawGrid(this Graphics graphics, RectangleF rectangle, SizeF step, PointF offset, Pen pen)
        {
            graphics.DrawGrid(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, step.Width, step.Height, offset.X, offset.Y, pen);
        }

        /// <summary>
        /// Draws a grid inside the specified rectangle.
        /// </summary>
        /// <param name="graphics">The Graphics instance used to perform the drawing.</param>
        /// <param name="rectangle">The boundary of the grid.</param>
        /// <param name="step">The size of the individual cells to draw.</param>
        /// <param name="gridColor">The color to use to draw the grid.</param>
        public static void DrawGrid(this Graphics graphics, RectangleF rectangle, SizeF step, Color gridColor)
        {
            graphics.DrawGrid(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height, step.Width, step.Height, 0, 0, gridColor);
        }

        /// <summary>
        /// Draws a grid inside the specified rectangle.
        /// </summary>
        /// <param name="graphics">The Graphics instance used to perform the drawing.</param>
        /// <param name="left">The left position.</param>
        /// <param name="top">The top position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="horizontalStep">The horizontal step.</param>
        /// <param name="verticalStep">The vertical step.</param>
        /// <param name="horizontalOffset">The horizontal offset.</param>
        /// <param name="verticalOffset">The vertical offset.</param>
        public static void DrawGrid(this Graphics graphics, float left, float top, float width, float height, float horizontalStep, float verticalStep, float horizontalOffset, float verticalOffset)
        {
            graphics.DrawGrid(left, top, width, height, horizontalStep, verticalStep, horizontalOffset, verticalOffset, Color.Gray);
        }

        /// <summary>
        /// Draws a grid inside the specified rectangle.
        /// </summary>
        /// <param name="graphics">The Graphics instance used to perform the drawing.</param>
        /// <param name="left">The left position.</param>
        /// <param name="top">The top position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="horizontalStep">The horizontal step.</param>
        /// <param name="verticalStep">The vertical step.</param>
        /// <param name="horizontalOffset">The horizontal offset.</param>
        /// <param name="verticalOffset">The vertical offset.</param>
        /// <param name="gridColor">The color to use to draw the grid.</param>
        public static void DrawGrid(this Graphics graphics, float left, float top, float width, float height, float horizontalStep, float verticalStep, float horizontalOffset, float verticalOffset, Color gridColor)
        {
            // The pen is created here and disposed of after drawing. The Pen overloads leave
            // disposal of their pen to the caller.
            using (Pen Pen = new Pen(gridColor))
            {
                graphics.DrawGrid(left, top, width, height, horizontalStep, verticalStep, horizontalOffset, verticalOffset, Pen);
            }
        }

        /// <summary>
        /// Draws a grid inside the specified rectangle.
        /// </summary>
        /// <param name="graphics">The Graphics instance used to perform the drawing.</param>
        /// <param name="left">The left position.</param>
        /// <param name="top">The top position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="horizontalStep">The horizontal step.</param>
        /// <param name="verticalStep">The vertical step.</param>
        /// <param name="horizontalOffset">The horizontal offset.</param>
        /// <param name="verticalOffset">The vertical offset.</param>
        /// <param name="pen">The Pen to use to draw the grid.</param>
        public static void DrawGrid(this Graphics graphics, float left, float top, float width, float height, float horizontalStep, float verticalStep, float horizontalOffset, float verticalOffset, Pen pen)
        {
            // Lines begin at the offset and stop before width, so no line is drawn on the right or
            // bottom edge. For a width of 100 and a step of 25 with no offset, lines fall at 0,
            // 25, 50 and 75. A step of zero or less never advances, so the loop never ends.
            for (float x = horizontalOffset; x < width; x += horizontalStep)
            {
                graphics.DrawLine(pen, left + x, top, left + x, top + height);
            }

            for (float y = verticalOffset; y < height; y += verticalStep)
            {
                graphics.DrawLine(pen, left, top + y, left + width, top + y);
            }
        }

        /// <summary>
        /// Draws an image centered around the specified point.
        /// </summary>
        /// <param name="g">The Graphics instance used to perform the drawing.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="location">The location of the top left corner of the containing rectangle to draw the image within.</param>
        /// <param name="size">Size of the bounding rectangle.</param>
        public static void DrawImageCentered(this Graphics g, Image image, Point location, Size size)
        {
            g.DrawImageCentered(image, location.X, location.Y, size.Width, size.Height);
        }

        /// <summary>
        /// Draws an image centered around the specified co-ordinates.
        /// </summary>
        /// <param name="g">The Graphics instance used to perform the drawing.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="x">The x-coordinate of the top left corner.</param>
        /// <param name="y">The y-coordinate of the top left corner.</param>
        /// <param name="w">The width.</param>
        /// <param name="h">The height.</param>
        public static void DrawImageCentered(this Graphics g, Image image, int x, int y, int w, int h)
        {
            int left;
            int top;

            // Integer division rounds toward zero. When the image is larger than the box, the
            // difference is negative and the image overhangs equally on both sides. For example, a
            // box 10 wide with an image 15 wide starts 2 pixels to the left of x.
            left = x + ((w - image.Width) / 2);
            top = y + ((h - image.Height) / 2);

            // The image is drawn at its own size, so no scaling takes place.
            g.DrawImageUnscaled(image, left, top);
        }

        /// <summary>
        /// Draws an image with a specified padding within a containing rectangle.
        /// </summary>
        /// <param name="gr">The Graphics instance used to perform the drawing.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="destination">The rectangle specifying where the image should be drawn.</param>
        /// <param name="padding">Specifies the padding within <paramref="destination"/> to draw the image.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref="gr"/> is null.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref="image"/> is null.</exception>
        public static void DrawImageWithPadding(this Graphics gr, Image image, Rectangle destination, BoxPadding padding)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            // The whole image is used as the source.
            DrawImageWithPadding(gr, image, destination, new Rectangle(Point.Empty, image.Size), padding);
        }

        /// <summary>
        /// Draws an image with a specified padding within a containing rectangle, using a specified rectangle as the image source.
        /// </summary>
        /// <param name="gr">The Graphics instance used to perform the drawing.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="destination">The rectangle specifying where the image should be drawn.</param>
        /// <param name="source">he specific portion of the <paramref="image"/> to draw.</param>
        /// <param name="padding">Specifies the padding within <paramref="destination"/> to draw the image.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref="gr"/> is null.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref="image"/> is null.</exception>
        public static void DrawImageWithPadding(this Graphics gr, Image image, Rectangle destination, Rectangle source, BoxPadding padding)
        {
            if (gr == null)
            {
                throw new ArgumentNullException(nameof(gr));
            }

            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }

            Rectangle[] sourceRects;
            Rectangle[] destinationRects;
            int index;

            destinationRects = GetPaddingRects(destination, padding);
            // The same padding is applied to the source, so it is measured in image pixels and in
            // destination pixels alike.
            sourceRects = GetPaddingRects(source, padding);
            index = 0;

            // Exactly nine cells are drawn, matching the nine entries produced by GetPaddingRects.
            do
            {
                // Corners are drawn at their own size, while the edges and centre are stretched to
                // fill the destination, so the padded border keeps its proportions when the target
                // size changes.
                gr.DrawImage(image, destinationRects[index], sourceRects[index], GraphicsUnit.Pixel);

                index = index + 1;
            } while (index < 9);

            #region Local Methods

            // Splits a rectangle into nine cells by the padding, in reverse reading order: index 8
            // is the top-left corner, 4 the centre and 0 the bottom-right corner. Source and
            // destination must use the same ordering so each source cell maps onto its matching
            // destination cell. For bounds 0,0,100,50 and padding 10 on every side, the centre is
            // 10,10,80,30 and the bottom-right corner is 90,40,10,10.
            Rectangle[] GetPaddingRects(Rectangle b, BoxPadding p)
            {
                Rectangle[] temp;
                int x;
                int w;
                int centerTop;
                int centerHeight;
                int right;
                int bottom;

                x = b.X + p.Left;
                // Padding wider than the bounds gives a negative width for the middle column; no
                // check guards against it.
                w = b.Width - p.Horizontal;
                right = b.X + b.Width - p.Right;
                bottom = b.Y + b.Height - p.Bottom;
                centerTop = b.Y + p.Top;
                centerHeight = b.Height - p.Vertical;

                temp = new Rectangle[9];

                temp[8] = new Rectangle(b.X, b.Y, p.Left, p.Top);
                temp[7] = new Rectangle(x, b.Y, w, p.Top);
                temp[6] = new Rectangle(right, b.Y, p.Right, p.Top);

                temp[5] = new Rectangle(b.X, centerTop, p.Left, centerHeight);
                temp[4] = new Rectangle(x, centerTop, w, centerHeight);
                temp[3] = new Rectangle(right, centerTop, p.Right, centerHeight);

                temp[2] = new Rectangle(b.X, bottom, p.Left, p.Bottom);
                temp[1] = new Rectangle(x, bottom, w, p.Bottom);
                temp[0] = new Rectangle(right, bottom, p.Right, p.Bottom);

                return temp;
            }

            #endregion
        }

        /// <summary>
        /// Draws an image at a semi-transparent level.
        /// </summary>
        /// <param name="g">The Graphics instance used to perform the drawing.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="alpha">The alpha value used to draw the image.</param>
        /// <param name="location">The location to draw the image.</param>
        public static void DrawTransparentImage(this Graphics g, Image image, float alpha, Point location)
        {
            ColorMatrix cm;
            ImageAttributes ia;

            cm = new ColorMatrix();
            // Matrix33 multiplies each pixel's existing alpha. For example, 0.5 halves it, so a
            // fully opaque pixel is drawn at half opacity.
            cm.Matrix33 = alpha;

            ia = new ImageAttributes();

            try
            {
                // ColorAdjustType.Bitmap limits the matrix to bitmap drawing.
                ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                g.DrawImage(image, new Rectangle(location, image.Size), 0, 0, image.Size.Width, image.Size.Height, GraphicsUnit.Pixel, ia);
            }
            finally
            {
                // ia is always assigned before the try block, so this null check is never needed.
                ia?.Dispose();
            }
        }

        public static FontMetrics GetFontMetrics(this Graphics g, Font font)
        {
            // The caller receives a new GraphicsFontMetrics built from this Graphics and font.
            return new GraphicsFontMetrics(g, font);
        }

        #endregion
    }
}
