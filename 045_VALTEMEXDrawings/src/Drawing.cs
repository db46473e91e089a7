using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;
using VALTEMEX.Drawings.Dimensioning;

namespace VALTEMEX.Drawings
{
    /// <summary>
    /// Entry point of the drawings: reads the GraphData element of a report and draws every graph its
    /// data asks for, each as a base64 PNG.
    /// </summary>
    public static class Drawing
    {
        /// <summary>
        /// Draws the graphs of one GraphData element.
        /// </summary>
        /// <param name="graphDataElement">The GraphData element, as XmlSerializer writes a <see cref="GraphData"/>.</param>
        /// <param name="smallGraphSize">Size of the eccentricity drawings.</param>
        /// <param name="largeGraphSize">Size of the repeatability charts.</param>
        /// <param name="eoiGraphSize">Size of the error-of-indication chart.</param>
        /// <param name="eoiAnnexGraphSize">Size of the annex error-of-indication chart; the report fills its annex with the main chart, so no second chart is drawn.</param>
        /// <param name="uncertaintyGraphSize">Size of the measurement uncertainty charts.</param>
        public static Graphs GenerateGraphs(XElement graphDataElement, Size smallGraphSize, Size largeGraphSize, Size eoiGraphSize, Size eoiAnnexGraphSize, Size uncertaintyGraphSize)
        {
            var data = ReadGraphData(graphDataElement);
            var graphs = new Graphs();

            graphs.RepeatabilityGraphs = data.RepeatabilityGraphDataList == null
                ? new List<RepeatabilityGraph>()
                : new RepeatabilityDrawing(largeGraphSize.Height, largeGraphSize.Width).DrawGraphs(data).OfType<RepeatabilityGraph>().ToList();

            // The location marker of the load receptor is drawn only when its front side is known.
            var showLoadReceptorLocation = data.EccentricityGraphData?.FrontOfLoadReceptor != null;
            graphs.EccentricityGraphs = (EccentricityGraph)new EccentricityDrawing(smallGraphSize.Height, smallGraphSize.Width, showLoadReceptorLocation).DrawGraphs(data);

            graphs.UncertaintyGraph = new MeasurementUncertaintyDrawing(uncertaintyGraphSize.Height, uncertaintyGraphSize.Width).DrawGraph(data);
            graphs.EoiGraph = new ErrorOfIndicationDrawing(eoiGraphSize.Height, eoiGraphSize.Width).DrawGraph(data);
            graphs.DimensioningGraphs = DimensioningDrawingDispatcher.DrawGraphs(data).ToList();

            return graphs;
        }

        private static GraphData ReadGraphData(XElement graphDataElement)
        {
            var serializer = new XmlSerializer(typeof(GraphData));
            using (var reader = graphDataElement.CreateReader())
            {
                return (GraphData)serializer.Deserialize(reader);
            }
        }
    }
}
