/*
 * Renders measurement-uncertainty data as two chart images, one plotting absolute and one plotting
 * relative uncertainty against net indication, and returns them as base64 strings in one output
 * object. The public DrawGraph runs the private overload twice. Each run sets
 * GraphUncertaintyType, and the chart-area and Y-axis builders read that property to choose linear
 * or logarithmic X scaling, axis limits and titles, so they depend on it being set first. Points
 * are split into "AsFound" and "AsLeft" series by their Option text. Axis limits and label formats
 * come from digit-position helpers that read each number's fixed-point text in the current
 * culture.
 */
using VALTEMEX.Drawings.Contracts.Input;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using Chart = VALTEMEX.Drawings.Contracts.Output.MeasurementUncertaintyGraph;

namespace VALTEMEX.Drawings
{
    public class MeasurementUncertaintyDrawing : BaseChartDrawing
    {
        /// <summary>
        /// The chart area's Name and every series' ChartArea use this value, which attaches both
        /// series to the single area built in InitializeChartArea.
        /// </summary>
        private const string ChartAreaName = "Uncertainty";

        /// <summary>
        /// Set at the start of each private DrawGraph run, after its empty-data check, and read
        /// later by InitializeChartArea and InitializeYAxis. After the public DrawGraph returns, it
        /// holds the type of the last graph that got past that check.
        /// </summary>
        public UncertaintyType GraphUncertaintyType { get; private set; }

        public MeasurementUncertaintyDrawing(int height, int width) : base(height, width) { }

        /// <summary>
        /// Draws the graph.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The absolute and relative uncertainty graphs.</returns>
        public Chart DrawGraph(GraphData data)
        {
            // Missing input yields an empty output object rather than null.
            if (data == null || data.UncertaintyData == null)
                return new Chart();

            var output = new Chart(data.UncertaintyData.TestId);
            // Absolute is drawn before relative, and each call overwrites GraphUncertaintyType for
            // the duration of its own drawing.
            output.UncertaintyGraphAbsolute = DrawGraph(data.UncertaintyData, UncertaintyType.Absolute);
            output.UncertaintyGraphRelative = DrawGraph(data.UncertaintyData, UncertaintyType.Relative);
            return output;
        }

        /// <summary>
        /// Draws the graph.
        /// </summary>
        /// <param name="uncertainties">The uncertainties.</param>
        /// <param name="_uncertaintyType">Type of the uncertainty.</param>
        /// <returns>A base64 encoded string of the drawing.</returns>
        private string DrawGraph(MeasurementUncertainties uncertainties, UncertaintyType _uncertaintyType)
        {
            // An empty list gives an empty string and leaves GraphUncertaintyType unchanged.
            if (uncertainties == null || uncertainties.MeasurementUncertainities == null || !uncertainties.MeasurementUncertainities.Any())
                return string.Empty;
            GraphUncertaintyType = _uncertaintyType;

            // Both units are taken from the first entry only.
            var uncertaintyUom = uncertainties.MeasurementUncertainities.First().NetIndicationUom;
            var absoluteUom = uncertainties.MeasurementUncertainities.First().AbsoluteUncertaintyUom;

            // In both modes maxLoad is the largest absolute uncertainty, or null if no entry has
            // one, in which case TruncateToSignificantDigits returns 0. For 0.034 the axis maximum
            // becomes 0.04 and the interval 0.01. These two values are passed as the Y-axis
            // maximum and interval, which InitializeYAxis applies only in absolute mode.
            var maxLoad = uncertainties.MeasurementUncertainities.Where(x => x.AbsoluteUncertainty.HasValue).Max(x => x.AbsoluteUncertainty);
            var axisXMax = TruncateToSignificantDigits(maxLoad);
            var axisXInterval = axisXMax / 4;

            // Keeps entries that have a value for the current mode. With none, the graph is
            // skipped and an empty string returned.
            var points = uncertainties.MeasurementUncertainities.Where(x => GraphUncertaintyType == UncertaintyType.Relative ? x.RelativeUncertanity.HasValue : x.AbsoluteUncertainty.HasValue);
            if (!points.Any())
                return string.Empty;
            // The largest net indication among the plotted entries becomes the X-axis maximum (the
            // maxLoad parameter of InitializeChartArea).
            var max = uncertainties.MeasurementUncertainities.Where(x => (GraphUncertaintyType == UncertaintyType.Relative ? x.RelativeUncertanity.HasValue : x.AbsoluteUncertainty.HasValue)).Max(x => x.NetIndicationValue);
            var relativeArr = uncertainties.MeasurementUncertainities.Where(x => x.RelativeUncertanity.HasValue).OrderBy(x => x.NetIndicationValue).ToArray();
            // The smallest net indication among entries with a relative value, or 0 if there are
            // none. It sets the logarithmic axis minimum and the number of decimal places in X
            // labels.
            var axisXMin = relativeArr.Any() ? relativeArr.Min(x => x.NetIndicationValue) : 0;
            // As-found entries are sorted by net indication. The as-left entries are kept in
            // source order, and a FastLine series connects points in the order they are bound.
            var asFound = uncertainties.MeasurementUncertainities.Where(x => x.Option == "AsFound" && x.AbsoluteUncertainty.HasValue).OrderBy(x => x.NetIndicationValue) as IEnumerable<MeasurementUncertainity> ?? new List<MeasurementUncertainity>();
            var asFoundRel = uncertainties.MeasurementUncertainities.Where(x => x.Option == "AsFound" && x.RelativeUncertanity.HasValue).OrderBy(x => x.NetIndicationValue);
            var asLeft = uncertainties.MeasurementUncertainities.Where(x => x.Option == "AsLeft" && x.AbsoluteUncertainty.HasValue);
            // Materialising the query lets Any and the two later Selects reuse one list instead of
            // re-running the filter.
            var asLeftList = asLeft as IList<MeasurementUncertainity> ?? asLeft.ToList();
            var asLeftRel = uncertainties.MeasurementUncertainities.Where(x => x.Option == "AsLeft" && x.RelativeUncertanity.HasValue);
            var asLeftRelList = asLeftRel as IList<MeasurementUncertainity> ?? asLeftRel.ToList();

            // The absolute title is used as is. The relative title is a format string filled with
            // the net-indication unit.
            string axisXTitle = GraphUncertaintyType == UncertaintyType.Absolute ? uncertainties.AbsoluteUncertaintyXAxisTranlation.TranslationValue : string.Format(uncertainties.WeighingRangeAxisDescription.TranslationValue, uncertaintyUom);

            var chart = InitializeChart();
            chart.ChartAreas.Add(InitializeChartArea(axisXTitle, uncertainties.RelativeUncertaintyAxisTranslation.TranslationValue, string.Format(uncertainties.AbsoluteUncertaintyAxisTranslation.TranslationValue, absoluteUom), axisXMax, axisXInterval, max, axisXMin));
            // "AsFound" is always added, even with no as-found points. "AsLeft" is added only when
            // it has points for this mode, which the later chart.Series["AsLeft"] lookups rely on.
            // && binds tighter than ||, so the condition is one pair or the other.
            chart.Series.Add(InitializeSeries(true, "AsFound"));

            if (asLeftRelList.Any() && GraphUncertaintyType == UncertaintyType.Relative ||
                (asLeftList.Any() && GraphUncertaintyType == UncertaintyType.Absolute))
                chart.Series.Add(InitializeSeries(false, "AsLeft"));

            if (GraphUncertaintyType == UncertaintyType.Relative)
            {
                // X values are net indications and Y values relative uncertainties. The earlier
                // HasValue filter guarantees that .Value has a value.
                chart.Series["AsFound"].Points.DataBindXY(asFoundRel.Select(x => x.NetIndicationValue).ToList(),
                    asFoundRel.Select(y => y.RelativeUncertanity.Value).ToList());
                if (asLeftRelList.Any())
                    chart.Series["AsLeft"].Points.DataBindXY(asLeftRelList.Select(x => x.NetIndicationValue).ToList(),
                        asLeftRelList.Select(y => y.RelativeUncertanity.Value).ToList());
            }

            if (GraphUncertaintyType == UncertaintyType.Absolute)
            {
                chart.Series["AsFound"].Points.DataBindXY(asFound.Select(x => x.NetIndicationValue).ToList(), asFound.Select(y => y.AbsoluteUncertainty.Value).ToList());
                if (asLeftList.Any())
                    chart.Series["AsLeft"].Points.DataBindXY(asLeftList.Select(x => x.NetIndicationValue).ToList(), asLeftList.Select(y => y.AbsoluteUncertainty.Value).ToList());
            }
            // The finished chart is handed to the base class for encoding.
            return ConvertChartToBase64(chart);
        }

        /// <summary>
        /// Gets maximum load value.
        /// </summary>
        /// <param name="maxLoad">The maximum load.</param>
        /// <returns>The max load value.</returns>
        private double GetMaxLoad(double maxLoad)
        {
            // Example: 347 has power 2, and its text starts with '3', so the result is 10^3 =
            // 1000. A value such as 150, whose text starts with '1', is returned unchanged.
            int power = CalculateNumberOfDigits(maxLoad, true);

            if (maxLoad.ToString().First() != '1')
                maxLoad = Math.Pow(10, (power + (power >= 0 ? 1 : -1)));

            return maxLoad;
        }

        /// <summary>
        /// Calculate log scale min
        /// </summary>
        /// <param name="value">value of log scale</param>
        /// <param name="baseValue">base checkpoint of log scale value</param>
        /// <returns>The minimum of the log scale.</returns>
        private double CalculateLogScaleMin(double value, int baseValue)
        {
            // The power of the leading digit is lowered by one when positive, then scaled by
            // baseValue. For value 347 and base 2, power 2 becomes 1, giving 20. For 0.05 the
            // power stays -2, giving 0.02.
            var power = CalculateNumberOfDigits(value, true);
            if (power > 0)
                --power;
            return baseValue * Math.Pow(10, power);
        }

        /// <summary>
        /// Configures a series for a x-y chart.
        /// </summary>
        /// <param name="isAsFound">if set to <c>true</c> [is as found].</param>
        /// <param name="translatedOption"></param>
        /// <returns>A series for use in a chart.</returns>
        private Series InitializeSeries(bool isAsFound, string translatedOption)
        {
            // As-found is drawn as a 5 px dashed green line and as-left as a 3 px solid blue one.
            // MarkerSize 0 hides the triangle markers. Name must equal the key used in
            // chart.Series[...] in DrawGraph.
            var result = new Series
            {
                BorderColor = Color.Empty,
                BorderWidth = isAsFound ? 5 : 3,
                //Chart type: fast line graph
                ChartType = SeriesChartType.FastLine,
                //Color of a line chart
                Color = isAsFound ? DrawingConfiguration.MtGreen : DrawingConfiguration.MtBlue,
                //Color of a marker border
                MarkerBorderColor = isAsFound ? DrawingConfiguration.MtGreen : DrawingConfiguration.MtBlue,
                //Type of a border dash style
                BorderDashStyle = isAsFound ? ChartDashStyle.Dash : ChartDashStyle.Solid,
                //Type of a marker style
                MarkerStyle = MarkerStyle.Triangle,
                //Marker size in pixel
                MarkerSize = 0,
                //Series name
                Name = translatedOption,
                //Width of the shadow in pixels
                ShadowOffset = 1,
                //Chart area for a series to attach 
                ChartArea = ChartAreaName,
                //X-axis where to attach
                XAxisType = AxisType.Primary,
                //Y-axis where to attach
                YAxisType = AxisType.Primary
            };
            result.SetCustomProperty("LineTension", "0.055");
            return result;
        }

        /// <summary>
        /// Initializes the chart area.
        /// </summary>
        /// <param name="axisXTitle">The axis x title.</param>
        /// <param name="relativeUncertaintyAxisTitle">Relative uncertainty axis title</param>
        /// <param name="absoluteAxisTitle">Absolute axis title</param>
        /// <param name="max">Max axis y value</param>
        /// <param name="interval">Axis y interval</param>
        /// <param name="maxLoad">The max load</param>
        /// <param name="axisXMin">X axis minimal value</param>
        /// <returns>
        ///   A chart area for a chart.
        /// </returns>
        private ChartArea InitializeChartArea(string axisXTitle, string relativeUncertaintyAxisTitle, string absoluteAxisTitle, double max, double interval, double maxLoad, double axisXMin)
        {
            var font = new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight * 0.9f, FontStyle.Regular);
            var titleStyleFont = new Font(DrawingConfiguration.FontName, DrawingConfiguration.LegendFontHeight, FontStyle.Regular);
            // One '#' per decimal up to the last non-zero digit of axisXMin. For 0.025 the last
            // non-zero digit is third, giving "###" and format "{###############0.###}". For
            // values of 1 or more no decimals are allowed.
            var decimalPlaces = new string('#', axisXMin < 1 ? Math.Abs(CalculateNumberOfDigits(axisXMin, false)) : 0);
            var result = new ChartArea
            {
                Area3DStyle = InitializeArea3DStyle(),
                IsSameFontSizeForAllAxes = true,
                BackColor = Color.Transparent,
                BackSecondaryColor = Color.White,
                BorderColor = DrawingConfiguration.Gray,
                BorderDashStyle = ChartDashStyle.Solid,
                BorderWidth = 3,
                Name = ChartAreaName,
                Position = { Auto = false, X = 0f, Y = 2f, Height = 98f, Width = 100f },
                ShadowColor = Color.Transparent
            };
            // The relative graph uses a logarithmic X axis. Its minimum is rounded down and its
            // maximum up to powers of ten: a minimum of 0.02 gives 0.01, and a maximum of 347 gives 1000.
            result.AxisX.IsLogarithmic = GraphUncertaintyType == UncertaintyType.Relative;
            result.AxisX.Minimum = GraphUncertaintyType == UncertaintyType.Relative ?
                                                        Math.Pow(10, Math.Floor(Math.Log10(axisXMin))) : double.NaN;
            result.AxisX.Maximum = GraphUncertaintyType == UncertaintyType.Relative ? 
                                                        Math.Pow(10, Math.Ceiling(Math.Log10(maxLoad))) : maxLoad;
            result.AxisX.MajorGrid = new Grid { Enabled = true, LineColor = DrawingConfiguration.Gray, LineDashStyle = ChartDashStyle.NotSet, LineWidth = 3 };
            result.AxisX.MinorGrid = new Grid { Enabled = false };
            result.AxisX.MajorTickMark = new TickMark { Enabled = true, LineColor = DrawingConfiguration.Gray };
            result.AxisX.LabelStyle.IsEndLabelVisible = true;
            result.AxisX.LabelStyle.Font = font;
            result.AxisX.LabelStyle.ForeColor = DrawingConfiguration.Gray;
            result.AxisX.LabelStyle.Format = "{###############0." + decimalPlaces + "}";
            result.AxisX.LabelStyle.TruncatedLabels = true;
            result.AxisX.IsLabelAutoFit = false;
            result.AxisX.LabelAutoFitStyle = LabelAutoFitStyles.None;
            result.AxisX.LineColor = DrawingConfiguration.Gray;
            result.AxisX.Title = axisXTitle;
            result.AxisX.TitleFont = titleStyleFont;
            result.AxisX.TitleForeColor = DrawingConfiguration.Black;
            // The Y title follows the mode, and max and interval come from
            // TruncateToSignificantDigits in DrawGraph.
            result.AxisY = InitializeYAxis(GraphUncertaintyType == UncertaintyType.Absolute ? absoluteAxisTitle : relativeUncertaintyAxisTitle, font, titleStyleFont, max, interval);
            
            // Relative graphs keep the numeric logarithmic labels and return here. Absolute graphs
            // continue and get custom labels.
            if (GraphUncertaintyType != UncertaintyType.Absolute)
                return result;

            // Replaces the NaN (automatic) minimum set above, so the linear axis starts at 0.
            result.AxisX.Minimum = 0;
            // Each custom label spans maxLoad multiplied by the font height in pixels on either
            // side of its position.
            var smthElse = maxLoad * font.Height;
            for (var i = 0; i < 4; i++)
            {            
                // Labels sit at quarter points of maxLoad and read 25, 50, 75 and 100. For maxLoad
                // 200 they are placed at 50, 100, 150 and 200.
                var x = (0.25 * (i + 1));
                var x1 = x * maxLoad;
                x *= 100;
                result.AxisX.CustomLabels.Add(x1 - smthElse, x1 + smthElse, x.ToString());
                // Index i addresses the label just added, because the collection starts empty on a
                // newly created area. GridTicks.All draws a tick and a grid line at each label.
                result.AxisX.CustomLabels[i].GridTicks = GridTickTypes.All;
            }

            return result;
        }

        /// <summary>
        /// Truncates to significant digits.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <returns>Returns the truncated value of a digit to its first significant digit or its multiple to avoid overlapping.</returns>
        private double TruncateToSignificantDigits(double? d)
        {
            // A null maximum, which occurs when no entry has an absolute uncertainty, returns 0.
            if(!d.HasValue)
                return 0;

            var firstDigit = CalculateNumberOfDigits(d.Value, true);

            double digit;
            // Below 1, the first non-zero decimal digit serves as the leading digit. Otherwise the
            // value is rounded and its text supplies the leading character.
            if (d < 1)
            {
                var splitted = d.Value.ToString("F16").Split(new[] { Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.RemoveEmptyEntries);
                var decimals = splitted[1];
                var firstSignificantDigit = decimals.Where(x => x > '0').Select(x => x.ToString()).FirstOrDefault();
                digit = double.Parse(firstSignificantDigit ?? "0");
            }
            else
            {
                digit = d.Value;
            }

            digit = Math.Round(digit, 0, MidpointRounding.AwayFromZero);
            var text = digit.ToString();
            var firstOnDigit = int.Parse(text.First().ToString());
            // The leading digit goes up by one, then up once more if the result is odd. Examples:
            // 347 gives 400, 447 gives 600, 947 gives 10 × 100 = 1000, and 0.034 gives 4 × 10^-2 =
            // 0.04.
            firstOnDigit++;
            if (firstOnDigit != 1 && firstOnDigit % 2 == 1)
                firstOnDigit++;
             
            return firstOnDigit * Math.Pow(10, firstDigit);
        }

        /// <summary>
        /// Calculates the number of digits.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="upToFirstSignificantDigit">if set to <c>true</c> [up to first significant digit]; otherwise <c>false</c>.</param>
        /// <returns>The where the first significant digit is based on the <c>upToFirstSignificantDigit</c></returns>
        private int CalculateNumberOfDigits(double d, bool upToFirstSignificantDigit)
        {
            int result;
            // The result is the power of ten of the leading digit, or for values below 1 the
            // negative position of the first or last non-zero decimal.
            if (d < 1)
            {
                // "F16" always gives fixed-point text without an exponent, in the current culture.
                // Splitting on that culture's decimal separator therefore finds the fractional
                // part.
                var splitted = d.ToString("F16").Split(new[] { Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.RemoveEmptyEntries);
                var decimals = splitted[1];

                var firstSignificantDigit = (upToFirstSignificantDigit ? decimals.FirstOrDefault(x => x > '0') : decimals.LastOrDefault(x => x > '0'));
                // For 0.034 the first non-zero digit gives -2 and the last gives -3. For 0 no
                // digit is found, so IndexOf on '\0' returns -1 and the result is 0.
                result = (upToFirstSignificantDigit ? decimals.IndexOf(firstSignificantDigit) : decimals.LastIndexOf(firstSignificantDigit)) + 1;
                result = -result;
            }
            else
            {
                // 347 has text "347", giving 2. 9.6 rounds to 10, giving 1.
                d = Math.Round(d, 0, MidpointRounding.AwayFromZero);
                result = d.ToString().Length - 1;
            }

            return result;
        }

        /// <summary>
        /// Initializes the y axis.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="labelStyleFont">The label style font.</param>
        /// <param name="titleStyleFont">The title style font.</param>
        /// <param name="max">The max.</param>
        /// <param name="interval">The interval.</param>
        /// <returns>The configured y axis.</returns>
        private Axis InitializeYAxis(string title, Font labelStyleFont, Font titleStyleFont, double max, double interval)
        {
            Color axisLineAndLabelColor = DrawingConfiguration.Gray;
            // Both modes start the Y axis at 0. Margins are shown only on relative graphs.
            var result = new Axis
            {
                IsMarginVisible = GraphUncertaintyType == UncertaintyType.Relative,
                LabelStyle = { Font = labelStyleFont, ForeColor = Color.Gray, Enabled = true, Format = "{G10}" },
                IsLabelAutoFit = false,
                IsInterlaced = false,
                LineColor = axisLineAndLabelColor,
                MajorGrid = new Grid
                {
                    Enabled = true,
                    LineColor = DrawingConfiguration.Gray,
                    LineDashStyle = ChartDashStyle.Dash,
                    LineWidth = 3
                },
                MajorTickMark = new TickMark { Enabled = true, LineColor = DrawingConfiguration.Gray, Size = DrawingConfiguration.Width * 0.0005f, LineWidth = 3 },
                MinorGrid = new Grid { Enabled = false, LineColor = DrawingConfiguration.Gray, LineDashStyle = ChartDashStyle.Dot, LineWidth = 3 },
                Title = title,
                TitleAlignment = StringAlignment.Center,
                TitleFont = titleStyleFont,
                TitleForeColor = DrawingConfiguration.Black,
                Minimum = 0
            };

            // Relative uncertainty is shown on a fixed 0 to 100 scale. Absolute uncertainty uses
            // the rounded-up maximum and its quarter interval.
            if (GraphUncertaintyType == UncertaintyType.Relative)
            {
                result.Maximum = 100;
            }

            if (GraphUncertaintyType == UncertaintyType.Absolute)
            {
                result.Maximum = max;
                result.Interval = interval;
            }

            return result;
        }
    }
}
