/*
 * Renders a clipping-zone diagram as a bitmap and returns it Base64-encoded inside a
 * DimensioningGraph. The base class supplies the drawing configuration, the DrawRectangle helper
 * that builds filled, bordered and optionally labelled images, and ToBase64String. A white canvas
 * gets a blue frame, then numbered square markers around and inside the frame, then a blue caption
 * band along the bottom. Static mode adds two markers at the outer left and right edges, so
 * markers run 1 to 6 in static mode and 1 to 4 otherwise.
 */
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VALTEMEX.Drawings.Dimensioning
{
    public class ClippingZoneDrawing : DimensioningDrawingBase
    {
        /// <summary>
        /// The canvas size is taken from the static or dynamic clipping-zone setting, according to
        /// IsStatic, before the base constructor runs.
        /// </summary>
        public ClippingZoneDrawing(DimensioningGraphData dimensioningGraphSetting)
          : base(dimensioningGraphSetting.IsStatic ? dimensioningGraphSetting.StaticClippingZoneImageSize : dimensioningGraphSetting.DynamicClippingZoneImageSize, dimensioningGraphSetting)
        {
        }

        public override DimensioningGraph GenerateGraph()
        {
            // A zero-sized Bitmap cannot be created, so a zero width or height returns a graph
            // that carries only the test type and no image.
            if (DrawingConfiguration.Width == 0 || DrawingConfiguration.Height == 0)
                return new DimensioningGraph(DimensioningTestType.ClippingZone);
            Bitmap mainBitmap = new Bitmap(DrawingConfiguration.Width, DrawingConfiguration.Height);
            // Only the upper 65% of the canvas is used to lay out the frame and markers, leaving
            // the lower part for the caption; a 400x300 canvas gives a layout height of 195.
            Size size = new Size(DrawingConfiguration.Width, (int)(DrawingConfiguration.Height * 0.65f));
            using (Graphics graphic = Graphics.FromImage(mainBitmap))
            {
                // Every size scales with the canvas width: at width 400, penWidth is 6, margin 28,
                // fontSize 14 and markerSize 56.
                int penWidth = (int)(mainBitmap.Width * 0.015);
                int margin = (int)(mainBitmap.Width * 0.07);
                int fontSize = margin / 2;
                Pen mtBluePen = new Pen(DrawingConfiguration.MtBlue, penWidth);
                SolidBrush mtBlueBrush = new SolidBrush(DrawingConfiguration.MtBlue);
                SolidBrush whiteBrush = new SolidBrush(DrawingConfiguration.White);
                Pen whitePen = new Pen(DrawingConfiguration.White, 2f);
                int zoneNumber = 1;
                Font numberFont = new Font(DrawingConfiguration.FontName, fontSize, FontStyle.Regular);
                RectangleF drawingArea = new RectangleF(0.0f, 0.0f, DrawingConfiguration.Width, DrawingConfiguration.Height);
                int markerSize = 2 * margin;
                graphic.FillRectangle(whiteBrush, Rectangle.Round(drawingArea));
                Image frameImage = DrawRectangle(DrawingConfiguration.Width - 2 * margin, DrawingConfiguration.Height - 2 * margin, whiteBrush, mtBluePen, 6, null, default(Color), null);
                // The frame image is stretched to the layout height rather than drawn at its own
                // height of Height minus 2 * margin.
                graphic.DrawImage(frameImage, margin, margin, frameImage.Width, size.Height);
                if (DimensioningGraphSetting.IsStatic)
                {
                    Image staticZoneImage = DrawRectangle(markerSize, markerSize, mtBlueBrush, whitePen, 0, zoneNumber.ToString(), DrawingConfiguration.White, numberFont);
                    // In static mode, marker 1 sits flush with the left canvas edge, halfway down
                    // the layout area.
                    graphic.DrawImage(staticZoneImage, 0, size.Height / 2, staticZoneImage.Width, staticZoneImage.Height);
                    zoneNumber++;
                }
                Image topZoneImage = DrawRectangle(markerSize, markerSize, mtBlueBrush, whitePen, 0, zoneNumber.ToString(), DrawingConfiguration.White, numberFont);
                // Subtracting margin, which is half of markerSize, centres the marker horizontally
                // on the canvas.
                graphic.DrawImage(topZoneImage, size.Width / 2 - margin, 0, topZoneImage.Width, topZoneImage.Height);
                zoneNumber++;
                if (DimensioningGraphSetting.IsStatic)
                {
                    Image staticZoneImage = DrawRectangle(markerSize, markerSize, mtBlueBrush, whitePen, 0, zoneNumber.ToString(), DrawingConfiguration.White, numberFont);
                    // The x position of Width minus markerSize places this marker flush with the
                    // right canvas edge.
                    graphic.DrawImage(staticZoneImage, size.Width - 2 * margin, size.Height / 2, staticZoneImage.Width, staticZoneImage.Height);
                    zoneNumber++;
                }
                Image bottomZoneImage = DrawRectangle(markerSize, markerSize, mtBlueBrush, whitePen, 0, zoneNumber.ToString(), DrawingConfiguration.White, numberFont);
                // The bottom marker's top edge sits at the base of the layout area, raised by half
                // the pen width.
                graphic.DrawImage(bottomZoneImage, size.Width / 2 - margin, size.Height - penWidth / 2, bottomZoneImage.Width, bottomZoneImage.Height);
                zoneNumber++;
                Image leftZoneImage = DrawRectangle(markerSize, markerSize, mtBlueBrush, whitePen, 0, zoneNumber.ToString(), DrawingConfiguration.White, numberFont);
                // The inner markers are centred on the one-third and two-thirds points of the
                // width.
                graphic.DrawImage(leftZoneImage, size.Width / 3 - margin, size.Height / 2, leftZoneImage.Width, leftZoneImage.Height);
                zoneNumber++;
                Image rightZoneImage = DrawRectangle(markerSize, markerSize, mtBlueBrush, whitePen, 0, zoneNumber.ToString(), DrawingConfiguration.White, numberFont);
                graphic.DrawImage(rightZoneImage, 2 * size.Width / 3 - margin, size.Height / 2, rightZoneImage.Width, rightZoneImage.Height);
                Font captionFont = new Font(DrawingConfiguration.FontName, fontSize, FontStyle.Bold);
                // The caption band spans the full width and 15% of the height, showing the
                // translated field-of-view text in white bold.
                Image captionImage = DrawRectangle(DrawingConfiguration.Width, (int)(DrawingConfiguration.Height * 0.15), new SolidBrush(DrawingConfiguration.MtBlue), new Pen(DrawingConfiguration.MtBlue), 6, DimensioningGraphSetting.FieldOfViewTranslation.TranslationValue, DrawingConfiguration.White, captionFont);
                // The band's bottom edge lines up with the canvas bottom.
                graphic.DrawImage(captionImage, 1, DrawingConfiguration.Height - captionImage.Height, captionImage.Width, captionImage.Height);
                graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphic.SmoothingMode = SmoothingMode.HighQuality;
            }
            return new DimensioningGraph(DimensioningTestType.ClippingZone, ToBase64String(mainBitmap));
        }
    }
}
