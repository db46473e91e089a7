/*
 * Renders repeatability test results as radar charts and returns each chart as a base64 PNG
 * string. DrawGraphs walks every test in the input and draws one chart without tolerance, plus a
 * second chart with a tolerance circle when any record carries a tolerance. DrawGraph builds each
 * chart from stacked chart areas that share the full chart position and the same Y range, so they
 * overlap as one picture. It adds them in a fixed order: optional tolerance circle, axis layer,
 * inner circle, then the As Found and As Left points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;

namespace VALTEMEX.Drawings
{
    [Serializable]
    internal class RepeatabilityDrawing : BaseChartDrawing
    {
        /// <summary>
        /// Used both to create the axis series and to look it up again when binding its points.
        /// </summary>
        private const string AxisLayerSeriesName = "AxisLayer";

        /// <summary>
        /// Also the tolerance series name when no translated tolerance text is supplied.
        /// </summary>
        private const string TolernaceChartAreaName = "Tolerance";
        private const string ReadabilityChartAreaName = "Readability";

        private const string AxisLayerChartAreaName = "AxisLayer";
        /// <summary>
        /// Used as both the series name and the chart area name of the inner circle layer.
        /// </summary>
        private const string InnerCircleLayer = "InnerCircleLayer";

        public RepeatabilityDrawing(int height, int width) : base(height, width){}

        /// <summary>
        /// Returns one RepeatabilityGraph per entry in RepeatabilityGraphDataList, in input order.
        /// Either image string is empty when its chart is not drawn.
        /// </summary>
        public List<GraphBase> DrawGraphs(GraphData data)
        {
            var result = new List<GraphBase>();

            foreach (var graphData in data.RepeatabilityGraphDataList)
            {
                // A missing test point translation gives an empty label suffix. A missing
                // tolerance translation falls back to the chart area name, so the tolerance series
                // always gets a non-null name.
                var translatedTestPoint = data.TranslatedTestPointText != null ? data.TranslatedTestPointText.TranslationValue : string.Empty;
                var translatedTolerance = data.TranslatedToleranceText != null ? data.TranslatedToleranceText.TranslationValue : TolernaceChartAreaName;

                // Passing true suppresses the tolerance layer, giving the plain graph.
                var graph = DrawGraph(graphData.TestData, translatedTestPoint, translatedTolerance, true);

                var graphWithTolerance = string.Empty;
                // The tolerance variant is drawn only if at least one record has
                // ToleranceInReadability; otherwise GraphWithTolerance stays empty.
                if (graphData.TestData.Count(x => x.ToleranceInReadability.HasValue) > 0)
                    graphWithTolerance = DrawGraph(graphData.TestData, translatedTestPoint, translatedTolerance, false);

                result.Add(new RepeatabilityGraph(graphData.TestId)
                {
                    Graph = graph,
                    GraphWithTolerance = graphWithTolerance
                });
            }

            return result;
        }

        private string DrawGraph(List<RepeatabilityTestData> data, string translatedTestPointText, string translatedToleranceText,
            bool ignoreTolerance)
        {
            // An empty list yields an empty string before any chart is built. The First() calls
            // below would throw on an empty list.
            if (!data.Any())
                return string.Empty;

            var chart = InitializeChart();

            // The scale comes from the first record only. A scale of 4 is raised to 5, which makes
            // InitializeChartArea use the one-step layout (minimum -1, labels 1..5) rather than
            // the two-step one.
            var maxDeviationValue = data.First().GetGraphScaleMaxValue();
            var maxValue = maxDeviationValue == 4 ? maxDeviationValue + 1 : maxDeviationValue;

            // Options are matched ignoring case. A missing option falls back to an untranslated
            // English series name.
            var asFoundData = data.FirstOrDefault(x => x.Option.Equals("AsFound", StringComparison.InvariantCultureIgnoreCase));
            var asLeftData = data.FirstOrDefault(x => x.Option.Equals("AsLeft", StringComparison.InvariantCultureIgnoreCase));

            var asFoundSeriesName = asFoundData == null ? "As Found" : asFoundData.TranslatedOption.TranslationValue;
            var asLeftSeriesName = asLeftData == null ? "As Left" : asLeftData.TranslatedOption.TranslationValue;

            var xValues = new List<string>();
            // The spoke count is the size of the first option group in order of first appearance.
            // For example, 10 AsFound and 10 AsLeft records give labels "1" to "10". Each option's
            // values are later bound against these same labels.
            var testCount = data.GroupBy(item => item.Option).Select(g => g.Count()).ToList();

            for (var x = 1; x <= testCount.First(); x++)
                xValues.Add(x.ToString());

            // Order matters. DrawAxisLayer rewrites xValues[0], and DrawPointsLayer binds with the
            // rewritten list. The tolerance layer reads only xValues.Count, so it is unaffected.
            // hasTolerance decides the inner circle's colour.
            var hasTolerance = DrawToleranceLayer(ref chart, data, xValues, translatedToleranceText, ignoreTolerance, maxValue);
            DrawAxisLayer(ref chart, xValues, translatedTestPointText, maxValue);
            DrawInnerCircleLayer(ref chart, xValues, hasTolerance, maxValue);
            DrawPointsLayer(ref chart, data, xValues, asFoundSeriesName, asLeftSeriesName, maxValue);

            return ConvertChartToBase64(chart);
        }

        /// <summary>
        /// draws 1-40 distribution tolerance graph inside chart
        /// </summary>
        private bool DrawToleranceLayer(ref Chart chart, List<RepeatabilityTestData> data, List<string> xValues, string translatedToleranceText, bool ignoreTolerance, int max)
        {
            var xValuesForTolerance = new List<double>();
            // The tolerance circle uses finer steps than the spokes, so it looks round. With 10
            // spokes the step is 0.25, so x runs 1, 1.25, … 40, giving 157 points.
            var stepForTolerance = xValues.Count() / 40f;
            // Takes the first non-null tolerance and caps it at the scale maximum. When the
            // tolerance is null, the comparison is false and it stays null.
            var toleranceValue = data.Select(x => x.ToleranceInReadability).FirstOrDefault(x => x.HasValue);

            if (toleranceValue > max)
                toleranceValue = max;

            if (!ignoreTolerance && toleranceValue.HasValue)
                for (var x = 1.0; x <= 40; x += stepForTolerance)
                    xValuesForTolerance.Add(x);

            // Returning false tells the inner circle layer to use white instead of light gray.
            if (ignoreTolerance || !toleranceValue.HasValue)
                return false;

            chart.ChartAreas.Add(InitializeChartArea(max, true, TolernaceChartAreaName));
            chart.Series.Add(
                InitializeCircleSeries(
                translatedToleranceText,
                TolernaceChartAreaName,
                DrawingConfiguration.TransparentLightGray));

            var yValuesForTolerance = xValuesForTolerance.Select(x => toleranceValue.Value).ToList();

            // "F0" rounds the fractional positions, so several points share a label (1 and 1.25
            // both become "1").
            var xStringValuesForTolerance = xValuesForTolerance
                    .Select(x => x.ToString("F0"))
                    .ToList();

            chart.Series[translatedToleranceText].Points.DataBindXY(xStringValuesForTolerance, yValuesForTolerance);

            return true;
        }

        /// <summary>
        /// draws distribution axis, test point number
        /// </summary>
        private void DrawAxisLayer(ref Chart chart, List<string> xValues, string translatedTestPointText, int max)
        {
            translatedTestPointText = translatedTestPointText ?? "";

            // Add a test point number in axis
            xValues[0] = 1 + " " + translatedTestPointText.Trim();
            chart.ChartAreas.Add(InitializeChartArea(max, false, AxisLayerChartAreaName));
            chart.Series.Add(InitializeAxisLayerSeries());

            // Every value sits at the maximum so the transparent axis series spans the full
            // radius. Only this area's visible axis, grid and labels show.
            var yValuesAxis = xValues.Select(x => max).ToList();
            chart.Series[AxisLayerSeriesName].Points.DataBindXY(xValues, yValuesAxis);
        }

        /// <summary>
        /// draws inner circle
        /// </summary>
        private void DrawInnerCircleLayer(ref Chart chart, List<string> xValues, bool hasTolerance, int max)
        {
            // The inner circle is light gray when a tolerance circle was drawn, otherwise white.
            chart.ChartAreas.Add(InitializeChartArea(max, true, InnerCircleLayer));
            chart.Series.Add(
                InitializeCircleSeries(
                InnerCircleLayer,
                InnerCircleLayer,
                hasTolerance ? DrawingConfiguration.LightGray : DrawingConfiguration.White));

            var innerCircleX = new List<double>();
            // One point per spoke, all at -0.05, a value just below the zero crossing.
            for (var x = 1.0; x <= xValues.Count(); x += 1)
                innerCircleX.Add(x);
            var xStringValuesInnerCircle = innerCircleX.Select(x => x.ToString("F0")).ToList();

            chart.Series[InnerCircleLayer].Points.DataBindXY(
                xStringValuesInnerCircle,
                innerCircleX.Select(x => (-0.05).ToString()).ToList());
        }

        /// <summary>
        /// draws points
        /// </summary>
        private void DrawPointsLayer(ref Chart chart, List<RepeatabilityTestData> data, List<string> xValues, string asFoundSeriesName, string asLeftSeriesName, int max)
        {
            chart.ChartAreas.Add(InitializeChartArea(max, true, ReadabilityChartAreaName));

            // A series is added only for an option present in the data, ignoring case.
            // ConvertValues for an option is non-empty exactly when that series exists, so the
            // name lookups below find it.
            if (data.Count(x => x.Option.Equals("AsFound", StringComparison.InvariantCultureIgnoreCase)) > 0)
                chart.Series.Add(InitializeSeries(true, asFoundSeriesName));

            if (data.Count(x => x.Option.Equals("AsLeft", StringComparison.InvariantCultureIgnoreCase)) > 0)
                chart.Series.Add(InitializeSeries(false, asLeftSeriesName));

            // The values are produced lazily. Any() and ToList() each enumerate the data again.
            var yValuesAsFound = ConvertValues(data, max, "AsFound");
            var yValuesAsLeft = ConvertValues(data, max, "AsLeft");

            if (yValuesAsLeft.Any())
                chart.Series[asLeftSeriesName].Points.DataBindXY(xValues, yValuesAsLeft.ToList());

            if (yValuesAsFound.Any())
                chart.Series[asFoundSeriesName].Points.DataBindXY(xValues, yValuesAsFound.ToList());
        }

        /// <summary>
        /// Initializes new series for as found or as left points
        /// </summary>
        private Series InitializeSeries(bool asFound, string translatedOption)
        {
            // As Found points are white-filled green circles and As Left points are solid blue
            // diamonds. With Height 500, MarkerSize is 500 × 0.02 × 1.5 = 15 for As Found and 500
            // × 0.01 × 1.5 = 7.5, truncated to 7, for As Left.
            var series = new Series
            {
                BorderColor = Color.Empty,
                ChartType = SeriesChartType.Radar,
                Color = asFound ? DrawingConfiguration.White : DrawingConfiguration.MtBlue,
                MarkerBorderColor = asFound ? DrawingConfiguration.MtGreen : DrawingConfiguration.MtBlue,
                MarkerBorderWidth = 5,
                MarkerStyle = (asFound ? MarkerStyle.Circle : MarkerStyle.Diamond),
                MarkerSize = (int)((DrawingConfiguration.Height * (asFound ? 0.020f : 0.010f)) * 1.5),
                Name = translatedOption,
                ShadowOffset = 1,
                ChartArea = ReadabilityChartAreaName
            };

            series["CircularLabelsStyle"] = "Horizontal";
            // "Marker" draws only the point markers, leaving the area between points unfilled.
            series["RadarDrawingStyle"] = "Marker";
            series["AreaDrawingStyle"] = "Circle";

            return series;
        }

        /// <summary>
        /// Initializes new chart area
        /// </summary>
        /// <param name="maxYValue">Applied for setting Y-axis range limits and intervals</param>
        /// <param name="forToleranceChart">Depends on color configuration</param>
        /// <param name="chartAreaName">Name of a new chart area</param>
        /// <returns>Initialized chart area</returns>
        private ChartArea InitializeChartArea(int maxYValue, bool forToleranceChart, string chartAreaName)
        {
            // Every area fills the whole chart with Auto off, so all layers line up exactly over
            // each other.
            var chartArea = new ChartArea
            {
                Area3DStyle = InitializeArea3DStyle(),
                IsSameFontSizeForAllAxes = true,
                BackColor = Color.Transparent,
                BackSecondaryColor = DrawingConfiguration.White,
                BorderColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Gray,
                Name = chartAreaName,
                Position = new ElementPosition(0, 0, 100, 100) { Auto = false},
                ShadowColor = Color.Transparent
            };

            // Configure main X-Axis
            chartArea.AxisX.IsLabelAutoFit = false;
            chartArea.AxisX.LabelStyle.Font =
                new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight, FontStyle.Bold);
            // Areas built for the tolerance-style layers hide their labels, axis line and grid.
            // Only the axis layer area shows them.
            chartArea.AxisX.LabelStyle.ForeColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Gray;

            // Configure main Y-Axis
            chartArea.AxisY.LabelStyle.Font =
                new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight, FontStyle.Bold);
            chartArea.AxisY.LineColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Gray;
            chartArea.AxisY.LineWidth = forToleranceChart ? 0 : 2;
            chartArea.AxisY.IsInterlaced = true;
            chartArea.AxisY.MajorGrid.LineColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Gray;
            chartArea.AxisY.MajorGrid.LineWidth = 2;
            chartArea.AxisY.MajorTickMark.Size = 0;
            chartArea.AxisY.Crossing = 0 /*center axis at 0 value*/;
            chartArea.AxisY.LabelStyle.Format = "{0}d";
            chartArea.AxisY.LabelStyle.ForeColor = forToleranceChart ? Color.Transparent : DrawingConfiguration.Black;
            chartArea.AxisY.Maximum = maxYValue;
            // Scale 5 gives minimum -1, offset 1 and label interval 1. Scale 10 gives minimum -2,
            // offset 2 and interval 2. Any other scale, such as 6, gives minimum -2, offset 2 and
            // interval 1.
            chartArea.AxisY.Minimum = maxYValue == 5 ? -1 : -2;

            chartArea.AxisY.IntervalOffset = maxYValue == 5 ? 1 : 2;

            chartArea.AxisY.LabelStyle.Interval = maxYValue == 10 ? 2 : 1;  

            // Adds a custom label at each ring. Scale 5 gives "1d", "2d", "3d", "4d", "≥5d", and
            // scale 10 gives "2d" to "8d" and "≥10d". The outer label carries "≥" because
            // ConvertValues caps larger deviations at the maximum. Each label's range ends at i
            // (plus 0.001 unless the scale is 5), just above a start of i - 0.0001·i.
            for (var i = (maxYValue == 5 ? 1 : 2); i <= maxYValue; i += (maxYValue == 5 ? 1 : 2))
            {

                chartArea.AxisY.CustomLabels.Add(
                    i - ((0.0001) * i),
                    i + (maxYValue == 5 ? 0 : 0.001),
                    string.Format("{1}{0}d", i, i == maxYValue ? "≥" : ""));
            }

            return chartArea;
        }

        /// <summary>
        /// Initializes new circle series
        /// </summary>
        private Series InitializeCircleSeries(string seriesName, string chartAreaName, Color color)
        {
            // Draws a filled circle with no markers in the given area and colour. It is used for
            // both the tolerance and inner circle layers.
            var series = new Series
            {
                BorderColor = Color.Empty,
                ChartType = SeriesChartType.Radar,
                Color = color,
                MarkerStyle = MarkerStyle.None,
                MarkerSize = 0,
                Name = seriesName,
                ShadowOffset = 0,
                ChartArea = chartAreaName
            };

            series["CircularLabelsStyle"] = "Horizontal";
            // "Area" with "Circle" fills the region inside the points as a round shape rather than
            // a polygon.
            series["RadarDrawingStyle"] = "Area";
            series["AreaDrawingStyle"] = "Circle";


            return series;
        }

        /// <summary>
        /// Initializes new axis as series
        /// </summary>
        private Series InitializeAxisLayerSeries()
        {
            // Fully transparent, so the axis layer adds only its area's axis, grid and labels.
            var series = new Series
            {
                BorderColor = Color.Empty,
                ChartType = SeriesChartType.Radar,
                Color = Color.Transparent,
                MarkerBorderColor = Color.Transparent,
                MarkerStyle = MarkerStyle.None,
                MarkerSize = 0,
                Name = AxisLayerSeriesName,
                ShadowOffset = 0,
                ChartArea = AxisLayerChartAreaName
            };

            series["CircularLabelsStyle"] = "Horizontal";
            series["RadarDrawingStyle"] = "Area";
            series["AreaDrawingStyle"] = "Circle";

            return series;
        }

        /// <summary>
        /// Initialize chart legend
        /// </summary>
        private Legend InitLegend()
        {
            return new Legend
            {
                Alignment = StringAlignment.Near,
                IsTextAutoFit = true,
                BackColor = Color.Transparent,
                Font = new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight, FontStyle.Bold),
                Name = "Default",
                Docking = Docking.Left
            };
        }

        /// <summary>
        /// Yields one value per record of the given option, ignoring case, in input order. Any
        /// deviation at or above maxValue is capped, so with maxValue 5 a deviation of 7 plots as 5
        /// on the "≥5d" ring.
        /// </summary>
        private IEnumerable<double> ConvertValues(IEnumerable<RepeatabilityTestData> data, int maxValue, string option)
        {
            foreach (var item in data.Where(x => x.Option.Equals(option, StringComparison.InvariantCultureIgnoreCase)))
            {
                yield return item.DeviationInReadability >= maxValue
                    ? maxValue
                    : (double) item.DeviationInReadability;
            }
        }
    }
}
