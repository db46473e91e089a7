using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;

namespace VALTEMEX.Drawings
{
    public abstract class BaseChartDrawing : BaseDrawing
    {
        protected BaseChartDrawing(int height, int width) : base(height, width){}

        /// <summary>
        /// Initializes a new chart with parameters specified in the configuration
        /// </summary>
        /// <returns>Initialized chart with all common properties</returns>
        protected virtual Chart InitializeChart()
        {
            // Each call returns a fresh chart. Setting MinimumSize enlarges the control to at
            // least the configured width and height, which later sets the rendered bitmap size.
            return new Chart
            {
                BackColor = Color.White,
                BorderColor = DrawingConfiguration.Gray,
                BorderWidth = 2,
                ForeColor = Color.White,
                AutoSize = true,
                MinimumSize = new Size(DrawingConfiguration.Width, DrawingConfiguration.Height),
                AntiAliasing = AntiAliasingStyles.All
            };
        }

        /// <summary>
        /// Initializes chart area 3d style
        /// Determines coordinate system used by chart area
        /// </summary>
        /// <returns>Initialized 3D style</returns>
        protected virtual ChartArea3DStyle InitializeArea3DStyle()
        {
            // A new style object is created on every call, so chart areas never share one.
            return new ChartArea3DStyle
            {
                IsClustered = true,
                Perspective = 10,
                IsRightAngleAxes = false,
                WallWidth = 0,
                Inclination = 15,
                Rotation = 10
            };
        }

        /// <summary>
        /// Renders the chart to a PNG image and returns it as a base64 string.
        /// </summary>
        /// <param name="chart">The chart to render.</param>
        protected virtual string ConvertChartToBase64(Chart chart)
        {
            chart.AntiAliasing = AntiAliasingStyles.All;
            //set high quality text rendering
            chart.TextAntiAliasingQuality = TextAntiAliasingQuality.High;

            // The bitmap takes the chart's current Width and Height. Format16bppRgb555 stores 5
            // bits per colour channel and no alpha, and the PNG carries that reduced colour depth.
            var bm = new Bitmap(chart.Width, chart.Height, PixelFormat.Format16bppRgb555);
            chart.DrawToBitmap(bm, new Rectangle(0, 0, bm.Width, bm.Height));

            var memoryStream = new MemoryStream();
            bm.Save(memoryStream, ImageFormat.Png);
            return Convert.ToBase64String(memoryStream.ToArray());
        }
    }
}
