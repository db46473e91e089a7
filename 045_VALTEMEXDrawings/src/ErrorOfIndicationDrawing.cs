/*
 * Renders an error-of-indication chart for calibration test data and returns it as a base64 image.
 * The private DrawGraph first works out shared scales from all data points: units from the first
 * point, a symmetric Y extent, the largest test load, the label loads, and whether a Y scale break
 * is needed. DrawChart then runs twice to build two chart areas at the same position. The axis
 * layer shows axes and grid but has transparent error bars, and the points layer has transparent
 * axes but coloured bars. Both layers get the same line, error-bar and invisible range series, so
 * they autoscale the same way. The image and the scale-break flag are returned in an
 * ErrorOfIndicationGraph.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;

namespace VALTEMEX.Drawings
{
    /// <summary>
    /// Drawing Errors of Indication 
    /// </summary>
    [Serializable]
    public class ErrorOfIndicationDrawing : BaseChartDrawing
    {
        /// <summary>
        /// Initializes a new instance of the ErrorOfIndicationDrawing class.
        /// </summary>
        /// <param name="height">Heigth of the output image in pixels</param>
        /// <param name="width">Width of the output images in pixels</param>
        public ErrorOfIndicationDrawing(int height, int width) : base(height, width)
        {
        }

        /// <summary>
        /// Builds the graph of errors of indication.
        /// if more than one option are present only one graphic is created 
        /// </summary>
        /// <param name="data"><see cref="GraphData"/></param>
        /// <returns>The <see cref="ErrorOfIndicationGraph"/> instance</returns>
        public ErrorOfIndicationGraph DrawGraph(GraphData data)
        {
            // Returns an empty graph when the input or its ErrorOfIndicationData is null.
            return data?.ErrorOfIndicationData == null ? new ErrorOfIndicationGraph() : DrawGraph(data.ErrorOfIndicationData);
        }

        /// <summary>
        /// Builds the graph of errors of indication.
        /// if more than one option are present only one graphic is created 
        /// </summary>
        /// <param name="errorOfIndication"><see cref="ErrorOfIndicationData"/></param>
        /// <returns>The <see cref="ErrorOfIndicationGraph"/> instance</returns>
        private ErrorOfIndicationGraph DrawGraph(ErrorOfIndicationData errorOfIndication)
        {
            // An empty point list returns an empty graph before First() and Max() below, which
            // would throw on an empty sequence.
            if (errorOfIndication == null || errorOfIndication.ErrorOfIndicationDataPoints.Count == 0) return new ErrorOfIndicationGraph();
            // Both units are read from the first point only, so the axis titles show that point's
            // units for every point.
            var deviceUom = errorOfIndication.ErrorOfIndicationDataPoints.First().TestLoadUom;
            var uncertaintyUom = errorOfIndication.ErrorOfIndicationDataPoints.First().DeviationUnitOfMeasue;
            // maxY is the farthest any error bar can reach from zero, |Deviation| +
            // |ExtendedUncertainty|, plus 10% headroom. For points (-0.5, 0.5), (0.3, 0.2) and (9,
            // 1) the maximum is 10, scaled to 11. Label points count here too.
            var maxY = errorOfIndication.ErrorOfIndicationDataPoints.Max(x => Math.Abs(x.Deviation) + Math.Abs(x.ExtendedUncertainty));
            maxY *= 1.1;
            var maxX = errorOfIndication.ErrorOfIndicationDataPoints.Max(x => x.TestLoad);
            // Label points supply only their loads, which become X-axis custom labels. They are
            // left out of the plotted series below but still count toward maxX, maxY and
            // verticalLines.
            var testPoints = errorOfIndication.ErrorOfIndicationDataPoints.Where(x => x.IsLabelPoint).Select(x => x.TestLoad).ToArray();
            // Options are matched by exact string, so a point with any other option value is not
            // plotted in either series.
            var asFoundOptionsEoi = errorOfIndication.ErrorOfIndicationDataPoints.Where(x => x.Option == "AsFound" && !x.IsLabelPoint).ToList();
            var asLeftOptionsEoi = errorOfIndication.ErrorOfIndicationDataPoints.Where(x => x.Option == "AsLeft" && !x.IsLabelPoint).ToList();
            // Takes each bar's end farthest from zero: deviation minus uncertainty when the
            // deviation is negative, plus it otherwise. Sorting ascending lets neighbouring ends
            // be compared for gaps.
            var verticalLines = errorOfIndication.ErrorOfIndicationDataPoints.Select(x => x.Deviation < 0 ? x.Deviation - x.ExtendedUncertainty : x.Deviation + x.ExtendedUncertainty).OrderBy(x => x).ToList();
            var scaleBreak = false;
            // A scale break is enabled when any gap between consecutive bar ends exceeds 40% of
            // the full Y span 2 × maxY. With the example above, the ends are -1, 0.5 and 10 and
            // the span is 22. The gaps give 1.5/22 ≈ 0.07 and 9.5/22 ≈ 0.43, so the break is on.
            // With a single point the loop never runs and the flag stays false.
            for (var i = 1; i < verticalLines.Count(); i++)
            {
                if ((verticalLines[i] - verticalLines[i - 1]) / (maxY * 2) > 0.4)
                {
                    scaleBreak = true;
                    break;
                }
            }
            // The same chart instance is passed by ref to both layers, and each layer adds its own
            // area and series to it.
            var chart = InitializeChart();

            // The axis layer is added first, then the points layer. Both get identical inputs, so
            // their series and therefore their automatic scales match.
            DrawAxisLayer(ref chart, errorOfIndication, deviceUom, uncertaintyUom, maxX, maxY, testPoints, scaleBreak, asFoundOptionsEoi, asLeftOptionsEoi);
            DrawPointsLayer(ref chart, errorOfIndication, deviceUom, uncertaintyUom, maxX, maxY, testPoints, scaleBreak, asFoundOptionsEoi, asLeftOptionsEoi);     

            var graph = new ErrorOfIndicationGraph();
            graph.EoiBase64StringGraph = ConvertChartToBase64(chart);
            // Callers get the scale-break decision alongside the image.
            graph.ScaleBreakEnabled = scaleBreak;
            return graph;
        }

        /// <summary>
        /// Draws the a chart by given data
        /// </summary>
        /// <param name="chart">The <see cref="Chart"/> instance</param>
        /// <param name="chartName">The chart name</param>
        /// <param name="errorOfIndication">The <see cref="ErrorOfIndicationData"/> instance</param>
        /// <param name="deviceUom">The device unit of measure</param>
        /// <param name="uncertaintyUom">The uncertainty unit of measure</param>
        /// <param name="maxX">The maximum x scale value</param>
        /// <param name="maxY">the maximum y scale value</param>
        /// <param name="testPoints">The test points</param>
        /// <param name="scaleBreak">Wether or not the scale break is enabled</param>
        /// <param name="asFoundOptionsEoi">The as found errors of indicationI</param>
        /// <param name="asLeftOptionsEoi">The as left errors of indication</param>
        /// <param name="forPoints">Wether or not the drawing is for points layer</param>
        private void DrawChart(ref Chart chart, string chartName, ErrorOfIndicationData errorOfIndication, string deviceUom,
            string uncertaintyUom, double maxX, double maxY, double[] testPoints, bool scaleBreak, 
            System.Collections.Generic.IList<ErrorOfIndicationTestData> asFoundOptionsEoi, 
            System.Collections.Generic.IList<ErrorOfIndicationTestData> asLeftOptionsEoi, bool forPoints)
        {
            // Series names start with the area name so each layer's as-found and as-left series
            // stay distinct, e.g. "axisChartAsFound" and "pointsChartAsFound".
            string translatedAsFound = chartName + "AsFound";
            string translatedAsLeft = chartName + "AsLeft";

            // Axis titles take the form "translation [unit]". The X title uses the
            // calibration-points translation with the device unit, and the Y title uses the
            // error-of-indication translation with the uncertainty unit.
            chart.ChartAreas.Add(InitializeChartArea(forPoints, chartName,
                $"{errorOfIndication.CalibrationPointsAxisTranslation.TranslationValue} [{deviceUom}]",
                $"{errorOfIndication.ErrorOfIndicationAxisTranslation.TranslationValue} [{uncertaintyUom}]", maxX,
                testPoints, scaleBreak));
            chart.Series.Add(InitializeSeries(true, translatedAsFound, chartName));
            chart.Series.Add(InitializeSeries(false, translatedAsLeft, chartName));
            // DataBindXY pairs the two lists by index, with test load as X and deviation as Y, so
            // the line joins the deviations in list order.
            chart.Series[translatedAsFound].Points.DataBindXY(asFoundOptionsEoi.Select(x => x.TestLoad).ToList(),
                asFoundOptionsEoi.Select(x => x.Deviation).ToList());
            // The error-bar series for the same points is added after the line series.
            InitializeErrorPoints(chart, translatedAsFound, asFoundOptionsEoi, true, chartName, forPoints);

            chart.Series[translatedAsLeft].Points.DataBindXY(asLeftOptionsEoi.Select(x => x.TestLoad).ToList(),
                asLeftOptionsEoi.Select(x => x.Deviation).ToList());
            InitializeErrorPoints(chart, translatedAsLeft, asLeftOptionsEoi, false, chartName, forPoints);
            // The invisible range series is added last, in the same area.
            GenerateMaxMinSerie(maxY, chart, chartName);
        }

        /// <summary>
        /// Builds the layer that shows lines, markers and bars while its axes, grid and labels are
        /// transparent.
        /// </summary>
        private void DrawPointsLayer(ref Chart chart, ErrorOfIndicationData errorOfIndication, string deviceUom, string uncertaintyUom,
            double maxX, double maxY, double[] testPoints, bool scaleBreak, System.Collections.Generic.IList<ErrorOfIndicationTestData> asFoundOptionsEoi, 
            System.Collections.Generic.IList<ErrorOfIndicationTestData> asLeftOptionsEoi)
        {
            DrawChart(ref chart, "pointsChart", errorOfIndication, deviceUom, uncertaintyUom, maxX, maxY,
                                testPoints, scaleBreak, asFoundOptionsEoi, asLeftOptionsEoi, forPoints: true);
        }

        /// <summary>
        /// Builds the layer that shows axes, grid, labels and titles. Its error bars are
        /// transparent but still shape its scale.
        /// </summary>
        private void DrawAxisLayer(ref Chart chart, ErrorOfIndicationData errorOfIndication, string deviceUom, string uncertaintyUom,
            double maxX, double maxY, double[] testPoints, bool scaleBreak, System.Collections.Generic.IList<ErrorOfIndicationTestData> asFoundOptionsEoi, 
            System.Collections.Generic.IList<ErrorOfIndicationTestData> asLeftOptionsEoi)
        {
            DrawChart(ref chart, "axisChart", errorOfIndication, deviceUom, uncertaintyUom, maxX, maxY,
                                testPoints, scaleBreak, asFoundOptionsEoi, asLeftOptionsEoi, forPoints: false);
        }

        /// <summary>
        /// Adds two invisible points at x = 0, y = -max and y = +max, so this area's automatic Y
        /// range covers at least -max to +max around zero. Every bar end lies within maxY / 1.1, so
        /// the data never exceeds this.
        /// </summary>
        private static void GenerateMaxMinSerie(double max, Chart chart, string chartAreaName)
        {
            var firstPoint = new DataPoint();
            firstPoint.SetValueXY(0, -max);
            var secondPoint = new DataPoint();
            secondPoint.SetValueXY(0, max);

            var name = chartAreaName + "MaxMinSerie";

            var maxMinSerie = new Series
            {
                ChartArea = chartAreaName,
                BorderColor = Color.Empty,
                BorderWidth = 0,
                ChartType = SeriesChartType.Point,
                BorderDashStyle = ChartDashStyle.NotSet,
                Color = Color.Transparent,
                MarkerBorderWidth = 0,
                MarkerBorderColor = Color.Transparent,
                MarkerColor = Color.Transparent,
                MarkerStyle = MarkerStyle.None,
                MarkerSize = 0,
                ShadowOffset = 1,
                Name = name,
                XAxisType = AxisType.Primary,
                YAxisType = AxisType.Primary,
            };
            chart.Series.Add(maxMinSerie);            
            chart.Series[name].Points.Add(firstPoint);
            chart.Series[name].Points.Add(secondPoint);
        }
        /// <summary>
        /// The seriesName repeats the area name, e.g. "pointsChart" + "pointsChartAsFound" +
        /// "_ErrorPoints" gives "pointsChartpointsChartAsFound_ErrorPoints".
        /// </summary>
        private void InitializeErrorPoints(Chart chart, string strAsFound, System.Collections.Generic.IEnumerable<ErrorOfIndicationTestData> points, bool isAsFound, string charAreaName, bool forPoints)
        {
            string seriesName = charAreaName + strAsFound + "_ErrorPoints";
            var series = chart.Series.Add(seriesName);
            series.ChartArea = charAreaName;
            series.ChartType = SeriesChartType.ErrorBar;
            series.BorderColor = Color.Empty;
            series.BorderWidth = 3;
            series.MarkerStyle = MarkerStyle.None;
            // Marker size scales with image height, and as-found markers are larger. A height of
            // 1000 gives (int)34.1 = 34 for as-found and (int)23.1 = 23 for as-left.
            series.MarkerSize = (int)(DrawingConfiguration.Height * (isAsFound ? 0.031f : 0.021f) * 1.1);
            series.MarkerBorderWidth = 3;
            // In the axis layer all three colours are transparent. In the points layer, as-found
            // gets a white marker with a green border and as-left is solid blue.
            series.MarkerColor = !forPoints ? Color.Transparent : (isAsFound ? Color.White : DrawingConfiguration.MtBlue);
            series.Color = !forPoints ? Color.Transparent : (isAsFound ? DrawingConfiguration.MtGreen : DrawingConfiguration.MtBlue);
            series.MarkerBorderColor = !forPoints ? Color.Transparent : (isAsFound ? DrawingConfiguration.MtGreen : DrawingConfiguration.MtBlue);
            // As-found centres are drawn as circles 25 pixels wide, and as-left centres as
            // diamonds 20 pixels wide.
            chart.Series[seriesName]["ErrorBarCenterMarkerStyle"] = isAsFound ? "Circle" : "Diamond";
            chart.Series[seriesName]["PixelPointWidth"] = isAsFound ? "25" : "20";
            // Each ErrorBar point takes three Y values in order: the centre (deviation), the lower
            // end (deviation - U) and the upper end (deviation + U).
            points.ToList().ForEach(x => series.Points.AddXY(x.TestLoad, x.Deviation, (x.Deviation - x.ExtendedUncertainty), (x.Deviation + x.ExtendedUncertainty)));
        }

        /// <summary>
        /// The line width is 0.75% of image height, so a height of 1000 gives 7. As-found lines are
        /// dashed green and as-left lines solid blue. These colours do not depend on forPoints, so
        /// both layers draw the lines.
        /// </summary>
        private Series InitializeSeries(bool isAsFound, string translatedOption, string chartName)
        {
            return new Series()
            {
                BorderColor = Color.Transparent,
                BorderWidth = (int)(DrawingConfiguration.Height * 0.0075f),
                ChartType = SeriesChartType.Line,
                BorderDashStyle = isAsFound
                    ? ChartDashStyle.Dash
                    : ChartDashStyle.Solid,
                Color = (isAsFound) ? DrawingConfiguration.MtGreen : DrawingConfiguration.MtBlue,
                MarkerBorderWidth = 1,
                MarkerStyle = MarkerStyle.None,
                MarkerSize = 1,
                MarkerStep = 1,
                Name = translatedOption,
                ChartArea = chartName,
                XAxisType = AxisType.Primary,
                YAxisType = AxisType.Primary,
            };
        }

        private ChartArea InitializeChartArea(bool forPoints, string chartName, string axisXTitle, string axisYTitle, double maxX, double[] testPoints, bool enableScaleBreak)
        {
            // Labels use 90% of the legend font height, and titles use the full height. Both fonts
            // are shared by the X and Y axes.
            var labelStyleFont = new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight * 0.9f, FontStyle.Regular);
            var titleStyleFont = new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight, FontStyle.Regular);
            // Both layers get the same Position, so the two areas overlay each other. The X axis
            // runs from -10% to 110% of maxX with a 10% interval offset, so maxX = 200 gives -20
            // to 220 with an offset of 20. In the points layer the border and every visible X-axis
            // element are transparent.
            var result = new ChartArea
            {
                Area3DStyle = InitializeArea3DStyle(),
                IsSameFontSizeForAllAxes = true,
                BackColor = Color.Transparent,
                BackSecondaryColor = Color.White,
                BorderColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray,
                BorderDashStyle = ChartDashStyle.Solid,
                BorderWidth = 2,
                Name = chartName,
                Position = new ElementPosition(0, 2, 100, 98) { Auto = false },
                ShadowColor = Color.Transparent,                                
                AxisX = {
                    IntervalAutoMode = IntervalAutoMode.FixedCount,
                    LineDashStyle = ChartDashStyle.Dash,
                    Maximum = maxX * 1.1,
                    IsMarginVisible = false,
                    Minimum = maxX * -0.1,
                    IntervalOffset = maxX * 0.1,
                    IsMarksNextToAxis = false, 
                    MajorGrid = new Grid {Enabled = true, LineColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray, LineDashStyle = ChartDashStyle.NotSet, LineWidth = 3},
                    MinorGrid = new Grid { Enabled = false},
                    MajorTickMark = new TickMark { Enabled = true, LineColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray},
                    IsLabelAutoFit = false,
                    LabelStyle = { Font = labelStyleFont, ForeColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray },
                    LineColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray,
                    LineWidth = 3,
                    Title = axisXTitle,
                    TitleFont = titleStyleFont,
                    TitleForeColor = forPoints ? Color.Transparent : DrawingConfiguration.Black
                },                             
                AxisY = InitializeYAxis(forPoints, axisYTitle, labelStyleFont, titleStyleFont, enableScaleBreak)
            };
            // Each custom label spans point ± maxX × the font's pixel height. For example, maxX =
            // 200 with a 15-pixel font gives point ± 3000.
            var offset = maxX * labelStyleFont.Height;
            for (int i = 0; i < testPoints.Length; i++)
            {
                double point = testPoints[i];
                result.AxisX.CustomLabels.Add(point - offset, point + offset, point.ToString());
                // Indexing by i works because a freshly created area starts with no custom labels.
                // GridTicks.All draws a gridline and a tick at each test load, and an empty
                // testPoints adds none.
                result.AxisX.CustomLabels[i].GridTicks = GridTickTypes.All;
            }
            return result;
        }
        
        /// <summary>
        /// Builds the Y axis with dashed major gridlines, a minor grid that is styled but disabled,
        /// and enabled minor ticks. In the points layer all of these are transparent.
        /// </summary>
        private Axis InitializeYAxis(bool forPoints, string title, Font labelStyleFont, Font titleStyleFont, bool enableScaleBreak)
        {
            var minorColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray;
            var minorGrid = new Grid
            {
                Enabled = false,
                LineColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray,
                LineDashStyle = ChartDashStyle.Dash,
                LineWidth = 3
            };            
            // Crossing = 0 places this axis at zero on the other axis. The scale-break style is
            // enabled only when DrawGraph's gap test fired.
            var result = new Axis
            {
                LabelStyle = { ForeColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray, Font = labelStyleFont },
                IsLabelAutoFit = false,
                IsInterlaced = false,
                LineColor = minorColor,
                MajorGrid = new Grid
                {
                    Enabled = true,
                    LineColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray,
                    LineDashStyle = ChartDashStyle.Dash,
                    LineWidth = 3
                },
                MajorTickMark = new TickMark { Enabled = true, LineColor = forPoints ? Color.Transparent : DrawingConfiguration.Gray, Size= DrawingConfiguration.Width * 0.0005f, LineWidth = 3 },
                MinorGrid = minorGrid,
                MinorTickMark = new TickMark { Enabled = true, LineColor = forPoints ? Color.Transparent : DrawingConfiguration.LightGray, Size = DrawingConfiguration.Width * 0.00025f, LineWidth = 3 },
                Title = title,
                TitleAlignment = StringAlignment.Center,
                TitleFont = titleStyleFont,
                TitleForeColor = forPoints ? Color.Transparent : DrawingConfiguration.Black,
                Crossing = 0,                
                ScaleBreakStyle = new AxisScaleBreakStyle
                {
                    Enabled = enableScaleBreak,
                    BreakLineStyle = BreakLineStyle.Straight,
                    Spacing = 2,
                    CollapsibleSpaceThreshold = 10,
                    LineColor = DrawingConfiguration.LightGray,
                    LineDashStyle = ChartDashStyle.Dot,
                    LineWidth = 3,
                    StartFromZero = StartFromZero.Auto
                }
            };
            // The Y axis keeps margins, while the X axis turned them off so its fixed minimum and
            // maximum are used as set.
            result.IsMarginVisible = true;     
            return result;
        }
    }
}
