/*
 * Turns eccentricity test records into rendered images of a load receptor: one image for the
 * as-found readings and one for the as-left readings, each with a tolerance-coloured variant when
 * tolerance data exists. DrawGraphs groups the records by test, splits them by Option and calls
 * DrawGraph for each image. DrawGraph paints a white canvas, then the receptor layout, then the
 * centre circle, then the front marker, and each later step draws over the earlier ones. For the
 * Acc certificate type the layout is four quadrant tiles built by DrawImage, whose filled quarter
 * circles grow with each reading's deviation; other types get an outlined platter split into
 * numbered quadrants. All sizes come from the EccentricityDrawingConfiguration held by the base
 * class, which the constructor sets through OverwriteConfiguration.
 */
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GraphData = VALTEMEX.Drawings.Contracts.Input.GraphData;

namespace VALTEMEX.Drawings
{
    /// <summary>
    /// This class layouts the eccentricity illustration
    /// </summary>
    internal class EccentricityDrawing : BaseDrawing
    {
        /// <summary>
        /// Draws the acc eccentricity illustration
        /// </summary>
        public EccentricityDrawing(int height, int width, bool showLoadReceptorLocation) : base(height, width)
        {
            // OverwriteConfiguration stores what Clone returns for this configuration rather than
            // the object built here.
            OverwriteConfiguration(new EccentricityDrawingConfiguration(height, width, showLoadReceptorLocation));
        }


        /// <summary>
        /// Explicitly new DrawingConfiguration property
        /// </summary>
        public new EccentricityDrawingConfiguration DrawingConfiguration
        {
            // Hides the base property with the narrower type; the as cast yields null if the base
            // holds a configuration of another type.
            get => base.DrawingConfiguration as EccentricityDrawingConfiguration;

            protected set => base.DrawingConfiguration = value;
        }

        /// <summary>
        /// Draws graphs from given measured data
        /// </summary>
        public GraphBase DrawGraphs(GraphData data)
        {
            // if eccentricity data is missing, return empty output
            if (data.EccentricityGraphData == null) return new EccentricityGraph();

            // Assume there is only one Intial and final test
            var groupedData = data.EccentricityGraphData.EccentricityData.GroupBy(item => item.TestId)
                .Select(g => new
                {
                    TestId = g.Key,
                    GrouppedData = (from x in g select x)
                });

            //There should be only one test for the Eccentricity testing and per requirement
            if (groupedData.Count() > 1) throw new ArgumentException("Unable to handle multiple eccentricity tests");
            // Stays an EccentricityGraph with no test id when EccentricityData holds no records,
            // because the loop below then has no group to visit.
            var outputGraph = new EccentricityGraph();
            // groupedData is a deferred query, so the Count() call above and this loop each run
            // the grouping.
            foreach (var testData in groupedData)
            {
                var output = new EccentricityGraph(testData.TestId);

                // Option is matched ignoring case, so "asfound" and "ASFOUND" both count; records
                // whose Option is neither value land in neither list and are never drawn.
                var asFoundData = testData.GrouppedData.Where(x => x.Option.Equals("AsFound", StringComparison.InvariantCultureIgnoreCase)).ToList();
                var asLeftData = testData.GrouppedData.Where(x => x.Option.Equals("AsLeft", StringComparison.InvariantCultureIgnoreCase)).ToList();

                // Plain images pass ignoreTolerance true, so every tile takes the MtCyan colour,
                // and hideCenterReading false, so the centre circle always shows.
                var asFoundGraph = DrawGraph(asFoundData, true, false, data.EccentricityGraphData.FrontOfLoadReceptor, data.EccentricityGraphData.CertificateType,data.EccentricityGraphData.PlatterShape);
                var asLeftGraph = DrawGraph(asLeftData, true, false, data.EccentricityGraphData.FrontOfLoadReceptor, data.EccentricityGraphData.CertificateType, data.EccentricityGraphData.PlatterShape);
                // Tolerance images stay empty strings unless at least one record of that kind
                // carries a RoundedToleranceInReadability value.
                var asFoundGraphWithTolerance = string.Empty;
                var asLeftGraphWithTolerance = string.Empty;
                // The tolerance image hides the centre reading if any single record asks for it,
                // and passes ignoreTolerance false so tiles outside tolerance can turn red.
                if (asFoundData.Count(x => x.RoundedToleranceInReadability.HasValue) > 0)
                    asFoundGraphWithTolerance = DrawGraph(asFoundData, false,
                        asFoundData.Count(x => x.HideCenterReading == true) > 0, data.EccentricityGraphData.FrontOfLoadReceptor,
                        data.EccentricityGraphData.CertificateType, data.EccentricityGraphData.PlatterShape);
                if (asLeftData.Count(x => x.RoundedToleranceInReadability.HasValue) > 0)
                    asLeftGraphWithTolerance = DrawGraph(asLeftData, false,
                        asLeftData.Count(x => x.HideCenterReading == true) > 0, data.EccentricityGraphData.FrontOfLoadReceptor,
                        data.EccentricityGraphData.CertificateType, data.EccentricityGraphData.PlatterShape);
                output.AsFoundGraph = asFoundGraph;
                output.AsLeftGraph = asLeftGraph;
                output.AsFoundGraphWithTolerance = asFoundGraphWithTolerance;
                output.AsLeftGraphWithTolerance = asLeftGraphWithTolerance;
                // With at most one group the loop runs once, so the result is that test's graph.
                outputGraph = output;
            }
            return outputGraph;
        }

        /// <summary>
        /// An empty list yields an empty string instead of an image, which DrawGraphs stores
        /// unchanged.
        /// </summary>
        private string DrawGraph(List<EccentricityTestData> data, bool ignoreTolerance, bool hideCenterReading, FrontOfLoadReceptor? frontOfLoadReceptor, CertificateType certificateType, PlatterShape? platterShape)
        {
            //In case Eccentricity testing was not performed, no graph must be generated
            if (!data.Any()) return string.Empty;

            // Draw deviation in eccentricity values
            var graph = new Bitmap(DrawingConfiguration.Width, DrawingConfiguration.Height);
            using (var graphics = Graphics.FromImage(graph))
            {
                // Acc drawings use PenWidth for outlines and every other certificate type uses
                // CtrPenWidth.
                var lightGrayPen = new Pen(DrawingConfiguration.Gray, certificateType==CertificateType.Acc?DrawingConfiguration.PenWidth: DrawingConfiguration.CtrPenWidth);
                // Integer division: a DrawingWidth of 300 gives a radius of 30. A hidden centre
                // reading gives 0, which also makes DrawImage start its pies at zero radius.
                var centerCircleRadius = ((hideCenterReading ? 0 : 1) * DrawingConfiguration.DrawingWidth / 10);
                var whiteBrush = new SolidBrush(Color.White);
                // A new Bitmap starts fully transparent, so the whole canvas is filled white
                // before anything else is drawn.
                graphics.FillRectangle(whiteBrush, 0, 0, DrawingConfiguration.Width,
                    DrawingConfiguration.Height);

                if(certificateType==CertificateType.Acc)
                    DrawEccentricityForAcc(graphics, lightGrayPen, data, ignoreTolerance, centerCircleRadius);
                else 
                    DrawEccentricityForCtr(graphics, lightGrayPen, centerCircleRadius, platterShape);

                // Drawn after the quadrants so its white fill covers the inner ends of the pies
                // around the centre.
                DrawCenterReading(graphics, whiteBrush, hideCenterReading, centerCircleRadius, lightGrayPen);

                // Drawn after the layout so its white box masks the outline where the marker sits.
                DrawFrontOfLoadReceptor(graphics, whiteBrush, frontOfLoadReceptor, lightGrayPen);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
            }

            // Returns the rendered bitmap as the string produced by the base helper
            // ToBase64String.
            return ToBase64String(graph);
        }
        
        private void DrawEccentricityForCtr(Graphics graphics, Pen lightGrayPen, int centerCircleRadius, PlatterShape? platterShape)
        {
            // Only a Round shape gets an ellipse; any other value, including null, gets a
            // rectangle.
            if (platterShape == PlatterShape.Round)
            {
                graphics.DrawEllipse(lightGrayPen, DrawingConfiguration.LoadReceptorOffset,
                    DrawingConfiguration.LoadReceptorOffset, DrawingConfiguration.DrawingWidth - 1,
                    DrawingConfiguration.DrawingHeight - 1);
            }
            else
            {
                graphics.DrawRectangle(lightGrayPen, DrawingConfiguration.LoadReceptorOffset,
                    DrawingConfiguration.LoadReceptorOffset, DrawingConfiguration.DrawingWidth - 1,
                    DrawingConfiguration.DrawingHeight - 1);
            }

            // These two lines split the platter outline into the four quadrants labelled below.
            graphics.DrawLine(lightGrayPen, DrawingConfiguration.LoadReceptorOffset + (DrawingConfiguration.DrawingWidth / 2.0f),
                DrawingConfiguration.LoadReceptorOffset,
                DrawingConfiguration.LoadReceptorOffset + (DrawingConfiguration.DrawingHeight / 2.0f),
                DrawingConfiguration.DrawingHeight + DrawingConfiguration.LoadReceptorOffset);
            graphics.DrawLine(lightGrayPen, DrawingConfiguration.LoadReceptorOffset,
                DrawingConfiguration.LoadReceptorOffset + (DrawingConfiguration.DrawingWidth / 2.0f),
                DrawingConfiguration.DrawingHeight + DrawingConfiguration.LoadReceptorOffset,
                DrawingConfiguration.LoadReceptorOffset + (DrawingConfiguration.DrawingHeight / 2.0f));

            // The labels follow the same layout as the Acc tiles: 2 lower left, 3 upper left, 4
            // upper right and 5 lower right. Each sits near a point a quarter or three quarters
            // across, shifted by half a font height.
            graphics.DrawString("2", new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight),
                new SolidBrush(DrawingConfiguration.Black),
                DrawingConfiguration.DrawingWidth * 0.25f + DrawingConfiguration.LoadReceptorOffset - DrawingConfiguration.LegendFontHeight / 2.0f,
                DrawingConfiguration.DrawingHeight * 0.75f - DrawingConfiguration.LoadReceptorOffset - DrawingConfiguration.LegendFontHeight / 2.0f);
            graphics.DrawString("3", new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight),
                new SolidBrush(DrawingConfiguration.Black),
                DrawingConfiguration.DrawingWidth * 0.25f + DrawingConfiguration.LoadReceptorOffset - DrawingConfiguration.LegendFontHeight / 2.0f,
                DrawingConfiguration.DrawingHeight * 0.25f + DrawingConfiguration.LoadReceptorOffset - DrawingConfiguration.LegendFontHeight / 2.0f);
            graphics.DrawString("4", new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight),
                new SolidBrush(DrawingConfiguration.Black),
                DrawingConfiguration.DrawingWidth * 0.75f - DrawingConfiguration.LoadReceptorOffset + DrawingConfiguration.LegendFontHeight / 2.0f,
                DrawingConfiguration.DrawingHeight * 0.25f + DrawingConfiguration.LoadReceptorOffset - DrawingConfiguration.LegendFontHeight / 2.0f);
            graphics.DrawString("5", new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight),
                new SolidBrush(DrawingConfiguration.Black),
                DrawingConfiguration.DrawingWidth * 0.75f - DrawingConfiguration.LoadReceptorOffset + DrawingConfiguration.LegendFontHeight / 2.0f,
                DrawingConfiguration.DrawingHeight * 0.75f - DrawingConfiguration.LoadReceptorOffset - DrawingConfiguration.LegendFontHeight / 2.0f);

        }

        /// <summary>
        /// Draws the reading-1 circle centred at half the DrawingWidth plus LoadReceptorOffset on
        /// both axes, with radius centerCircleRadius.
        /// </summary>
        private void DrawCenterReading(Graphics g, SolidBrush whiteBrush, bool hideCenterReading, int centerCircleRadius, Pen lightGrayPen)
        {
            // A hidden centre reading leaves the middle as the layout painted it, with no circle
            // and no label.
            if (hideCenterReading) return;
            // The white fill masks whatever the quadrant pies painted under the circle before the
            // outline goes on.
            g.FillEllipse(whiteBrush,
                DrawingConfiguration.DrawingWidth / 2 - centerCircleRadius + DrawingConfiguration.LoadReceptorOffset,
                DrawingConfiguration.DrawingWidth / 2 - centerCircleRadius + DrawingConfiguration.LoadReceptorOffset,
                centerCircleRadius * 2, centerCircleRadius * 2);
            g.DrawEllipse(lightGrayPen, DrawingConfiguration.DrawingWidth / 2 - centerCircleRadius + DrawingConfiguration.LoadReceptorOffset,
                DrawingConfiguration.DrawingWidth / 2 - centerCircleRadius + DrawingConfiguration.LoadReceptorOffset,
                centerCircleRadius * 2, centerCircleRadius * 2);
            // The label is shifted left by two thirds and up by four fifths of LegendFontHeight so
            // the text sits roughly centred in the circle.
            g.DrawString("1", new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight), new SolidBrush(DrawingConfiguration.Black), DrawingConfiguration.DrawingWidth / 2.0f - DrawingConfiguration.LegendFontHeight / 1.5f + DrawingConfiguration.LoadReceptorOffset, DrawingConfiguration.DrawingWidth / 2.0f - DrawingConfiguration.LegendFontHeight / 1.25f + DrawingConfiguration.LoadReceptorOffset);
        }

        private void DrawFrontOfLoadReceptor(Graphics g, SolidBrush whiteBrush, FrontOfLoadReceptor? frontOfLoadReceptor, Pen lightGrayPen)
        {
            // If no front side is given, no marker is drawn.
            if (!frontOfLoadReceptor.HasValue) return;
            // Left puts the box at x 1, Top and Bottom at half the DrawingWidth, and any other
            // value, Right included, at DrawingWidth minus 2. The y line follows the same scheme:
            // half the DrawingHeight for Left and Right, 1 for Top, and DrawingHeight minus 2
            // otherwise. For example, Top on a 300 by 300 area gives x 150 and y 1.
            var x = frontOfLoadReceptor == FrontOfLoadReceptor.Left ? 1 : ((frontOfLoadReceptor == FrontOfLoadReceptor.Top || frontOfLoadReceptor == FrontOfLoadReceptor.Bottom) ? DrawingConfiguration.DrawingWidth / 2.0f : DrawingConfiguration.DrawingWidth - 2);
            var y = (frontOfLoadReceptor == FrontOfLoadReceptor.Left || frontOfLoadReceptor == FrontOfLoadReceptor.Right) ? DrawingConfiguration.DrawingHeight / 2.0f : (frontOfLoadReceptor == FrontOfLoadReceptor.Top ? 1 : DrawingConfiguration.DrawingHeight - 2);
            // The box is a square with sides of twice LoadReceptorOffset, filled white first so
            // lines beneath it do not show through.
            g.FillRectangle(whiteBrush, x, y, DrawingConfiguration.LoadReceptorOffset * 2,
                DrawingConfiguration.LoadReceptorOffset * 2);
            g.DrawRectangle(lightGrayPen, x, y,
                DrawingConfiguration.LoadReceptorOffset * 2,
                DrawingConfiguration.LoadReceptorOffset * 2);
            // The x label uses fixed pixel offsets, 2 left and 16 up from the box corner, that do
            // not scale with the font.
            g.DrawString("x", new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight), new SolidBrush(DrawingConfiguration.Black), x - 2, y - 16);
        }

        /// <summary>
        /// Element 0 of data is not drawn as a tile; elements 1 to 4 become positions 2 to 5, and a
        /// list shorter than 5 leaves the remaining quadrants blank.
        /// </summary>
        private void DrawEccentricityForAcc(Graphics g, Pen lightGrayPen, List<EccentricityTestData> data, bool ignoreTolerance, int centerCircleRadius)
        {
            //Right shift loads from index 1
            for (var i = 1; i < Math.Min(data.Count(), 5); i++)
            {
                // Each tile is rendered at full canvas size and scaled into a quadrant one pixel
                // short of half the drawing: position 2 goes lower left, 3 upper left, 4 upper
                // right and 5 lower right. The tile is disposed right after it is drawn.
                using (var bmp = DrawImage(data[i].GetGraphScaleMaxValue(), i + 1, data[i], centerCircleRadius, ignoreTolerance))
                g.DrawImage(bmp, DrawingConfiguration.LoadReceptorOffset + (i == 1 || i == 2 ? 0f : DrawingConfiguration.DrawingWidth / 2.0f), DrawingConfiguration.LoadReceptorOffset + (i == 2 || i == 3 ? 0f : DrawingConfiguration.DrawingHeight / 2.0f), (DrawingConfiguration.DrawingWidth / 2.0f) - 1, (DrawingConfiguration.DrawingHeight / 2.0f) - 1);
            }
            // After the tiles, the outer frame and two half-size frames are stroked on top so the
            // quadrant borders stay visible over the fills.
            g.DrawRectangle(lightGrayPen, DrawingConfiguration.LoadReceptorOffset,
                DrawingConfiguration.LoadReceptorOffset, DrawingConfiguration.DrawingWidth - 1,
                DrawingConfiguration.DrawingHeight - 1);
            g.DrawRectangle(lightGrayPen, DrawingConfiguration.LoadReceptorOffset + (DrawingConfiguration.DrawingWidth / 2.0f),
                DrawingConfiguration.LoadReceptorOffset, DrawingConfiguration.DrawingWidth / 2.0f - 1,
                DrawingConfiguration.DrawingHeight / 2.0f);
            g.DrawRectangle(lightGrayPen, DrawingConfiguration.LoadReceptorOffset,
                DrawingConfiguration.LoadReceptorOffset + (DrawingConfiguration.DrawingWidth / 2.0f),
                DrawingConfiguration.DrawingWidth / 2.0f,
                DrawingConfiguration.DrawingHeight / 2.0f - 1);
        }

        /// <summary>
        /// Renders one quadrant tile for reading position 2 to 5. The tile holds a quarter disc
        /// whose radius grows with the deviation, or is filled completely once the deviation
        /// reaches scaleMaxValue, plus the position number and the deviation text.
        /// </summary>
        private Bitmap DrawImage(int scaleMaxValue, int position, EccentricityTestData data, float centerCircleRadius, bool ignoreTolerance)
        {
            var mt = new SolidBrush(DrawingConfiguration.MtCyan);
            var red = new SolidBrush(Color.Red);
            // The tile has the full canvas size and DrawEccentricityForAcc scales it down, which
            // is why the fonts below are set larger.
            var bmp = new Bitmap(DrawingConfiguration.Width, DrawingConfiguration.Height);
            using (var g = Graphics.FromImage(bmp))
            {
                // A positive deviation at or above the scale maximum fills the tile. The fill is
                // red only when tolerance is considered and the record is outside tolerance;
                // otherwise it is MtCyan.
                if (data.RoundedDeviationInReadability > 0 && data.RoundedDeviationInReadability >= scaleMaxValue)
                    g.FillRectangle(ignoreTolerance == false && data.IsOutsideTolerance == true ? red : mt, 0, 0, bmp.Width, bmp.Width);
                else
                {
                    // For example, a deviation of 4 with scaleMaxValue 10, centerCircleRadius 30
                    // and a 300-pixel-wide tile gives 0.4 here and r = 45 + 120 = 165.
                    var deviation = (float)data.RoundedDeviationInReadability / scaleMaxValue;
                    var r = (1.5f * centerCircleRadius) + (bmp.Width * deviation);
                    RectangleF rect;
                    // Each rectangle centres the circle on a tile corner. The start angle of 90
                    // times (position - 1) and the 90 degree sweep, with GDI+ angles running
                    // clockwise from the x axis, pick the quarter lying inside the tile. After
                    // placement that corner sits at the middle of the whole drawing.
                    switch (position)
                    {
                        case 2:
                            rect = new RectangleF(bmp.Height - r, -r, r * 2, r * 2);
                            break;
                        case 3:
                            rect = new RectangleF(bmp.Width - r, bmp.Height - r, r * 2, r * 2);
                            break;
                        case 4:
                            rect = new RectangleF(-r, bmp.Height - r, r * 2, r * 2);
                            break;
                        case 5:
                            rect = new RectangleF(-r, -r, r * 2, r * 2);
                            break;
                        // Callers only pass positions 2 to 5, so this 1 by 1 rectangle is not
                        // reached from DrawEccentricityForAcc.
                        default:
                            rect = new RectangleF(0, 0, 1, 1);
                            break;
                    }
                    // A negative deviation can make r zero or negative and the rectangle empty;
                    // this check then skips the pie.
                    if (rect.Width > 0 && rect.Height > 0)
                    {
                        g.FillPie(ignoreTolerance == false && data.IsOutsideTolerance == true ? red : mt, rect.X,
                            rect.Y, rect.Width, rect.Height, 90 * (position - 1), 90);

                    }
                }
                // Position numbers 4 and 5, the right-hand tiles, sit near the right edge and the
                // others near the left, all close to the top.
                g.DrawString(position.ToString("F0"),
                    new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight * 2),
                    new SolidBrush(DrawingConfiguration.Black),
                    position == 4 || position == 5 ? (bmp.Width - DrawingConfiguration.ReadingFontHeight / 2.0f) : (DrawingConfiguration.LegendFontHeight / 2.0f),
                    DrawingConfiguration.LegendFontHeight / 8.0f);
                var deviationText = data.RoundedDeviationInReadability.ToString("F0");
                // The text starts a third of the way in and moves left by half ReadingFontHeight
                // per character, so longer numbers stay roughly in place. For "12" with a font
                // height of 20, it starts at 0.33 of the width minus 20.
                g.DrawString($"{deviationText}d",
                    new Font(DrawingConfiguration.FontName, DrawingConfiguration.ReadingFontHeight),
                    new SolidBrush(Color.Black),
                    bmp.Width * 0.33f - (DrawingConfiguration.ReadingFontHeight / 2.0f) * deviationText.Length,
                    bmp.Height * 0.33f - DrawingConfiguration.ReadingFontHeight / 2.0f);
            }

            // The caller owns the returned bitmap and disposes it.
            return bmp;
        }

        /// <summary>
        /// The argument must be an EccentricityDrawingConfiguration; any other type makes the as
        /// cast null, and the Clone call then throws a NullReferenceException.
        /// </summary>
        protected void OverwriteConfiguration(DrawingConfiguration configuration)
        {
            DrawingConfiguration = (configuration as EccentricityDrawingConfiguration).Clone() as EccentricityDrawingConfiguration;
        }
    }
}
