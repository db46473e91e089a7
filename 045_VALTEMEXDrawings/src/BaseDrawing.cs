using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace VALTEMEX.Drawings
{
    /// <summary>
    /// Base of every drawing: holds the configuration and turns a finished image into the base64 PNG
    /// text that the report XML carries.
    /// </summary>
    [Serializable]
    public abstract class BaseDrawing
    {
        protected BaseDrawing(int height, int width)
        {
            DrawingConfiguration = new DrawingConfiguration(height, width);
        }

        public DrawingConfiguration DrawingConfiguration { get; protected set; }

        /// <summary>
        /// Encodes the image as PNG and returns it as base64 text.
        /// </summary>
        protected string ToBase64String(Image image)
        {
            using (var memoryStream = new MemoryStream())
            {
                image.Save(memoryStream, ImageFormat.Png);
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Scales the image; height and width are scaled by their own ratio.
        /// </summary>
        protected Bitmap ResizeBitmap(Bitmap image, float ratioHeight, float ratioWidth)
        {
            var width = Math.Max(1, (int)(image.Width * ratioWidth));
            var height = Math.Max(1, (int)(image.Height * ratioHeight));
            var resized = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(resized))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.DrawImage(image, 0, 0, width, height);
            }

            return resized;
        }

        /// <summary>
        /// Keeps the top part of the image: the given percentage of its height, full width.
        /// </summary>
        protected Bitmap CropImage(Bitmap image, int heightPercentage)
        {
            var height = Math.Max(1, image.Height * heightPercentage / 100);
            return image.Clone(new Rectangle(0, 0, image.Width, height), image.PixelFormat);
        }

        /// <summary>
        /// Draws the strip of three arrows beside a dimensioning diagram, one row each for the left,
        /// centre and right position, pointing at the diagram, with the translated label inside.
        /// </summary>
        protected Image GenerateArrows(string leftTranslation, string centerTranslation, string rightTranslation, Size size, Font textFont, Color textColor, StringFormat textFormat)
        {
            var strip = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (var graphics = Graphics.FromImage(strip))
            using (var arrowBrush = new SolidBrush(DrawingConfiguration.MtBlue))
            using (var textBrush = new SolidBrush(textColor))
            {
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                var labels = new[] { leftTranslation, centerTranslation, rightTranslation };
                var rowHeight = strip.Height / (float)labels.Length;
                for (var row = 0; row < labels.Length; row++)
                {
                    var top = row * rowHeight + rowHeight * 0.2f;
                    var height = rowHeight * 0.6f;
                    var tip = strip.Width * 0.15f;
                    // The tip points left, at the diagram.
                    var arrow = new[]
                    {
                        new PointF(0, top + height / 2),
                        new PointF(tip, top),
                        new PointF(strip.Width - 1, top),
                        new PointF(strip.Width - 1, top + height),
                        new PointF(tip, top + height)
                    };
                    graphics.FillPolygon(arrowBrush, arrow);
                    if (!string.IsNullOrWhiteSpace(labels[row]))
                    {
                        graphics.DrawString(labels[row], textFont, textBrush, new RectangleF(tip, top, strip.Width - tip - 1, height), textFormat);
                    }
                }
            }

            return strip;
        }
    }
}
