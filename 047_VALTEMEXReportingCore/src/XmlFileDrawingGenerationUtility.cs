/*
 * Translates an XML report document, then renders chart images from its single GraphData element
 * and writes them back into matching report elements. GenerateGraphs runs translation first, asks
 * Drawing.GenerateGraphs for every chart at fixed pixel sizes, and passes each result to an Inject
 * method. The Inject methods find their target section, by TestId for repeatability, eccentricity
 * and uncertainty charts, or by the first matching element for GWP and error-of-indication charts.
 * They then use InjectElement to set or create child elements, and skip sections the document
 * lacks.
 */
using VALTEMEX.Drawings;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace VALTEMEX.Reporting.Core
{
	internal static class XmlFileDrawingGenerationUtility
	{
		/// <summary>
		/// Generates the graphs.
		/// </summary>
		/// <param name="reportDocument">The input report document.</param>
		public static void GenerateGraphs(ref XDocument reportDocument, string translationPath, Dictionary<string, string> additionalTranslations, XContainer technicianApplicationConfiguration, string preferedLanguage, string defaultLanguage)
		{
			// Translation runs before the GraphData element is looked up.
			XmlFileTranslationUtility.Translate(translationPath, reportDocument, additionalTranslations, technicianApplicationConfiguration, preferedLanguage, defaultLanguage);

			var rootElementName = typeof(GraphData).Name;
			var graphData = reportDocument.Descendants(rootElementName).ToList();
			// A report without GraphData gets no charts and leaves here after translation.
			if (!graphData.Any())
			{
				return;
			}
			// A second GraphData element is rejected rather than one of them being chosen.
			if (graphData.Count > 1)
			{
				throw new DataException($"Element '{rootElementName}' can appear only once");
			}

			var graphDataElement = graphData.First();

			// The sizes are passed by position, small before large, so their order in the call
			// below must match the parameters of Drawing.GenerateGraphs.
			var largeGraphSize = new Size(1280, 1280);
			var smallGraphSize = new Size(588, 588);
			var eoiGraphSize = new Size(1280, 800);
			var eoiAnnexGraphSize = new Size(1640, 982);
			var uncertaintyGraphSize = new Size(1920, 1200);

			var graphs = Drawing.GenerateGraphs(graphDataElement, smallGraphSize, largeGraphSize, eoiGraphSize, eoiAnnexGraphSize, uncertaintyGraphSize);

			InjectRepeatabilityGraphs(ref reportDocument, graphs.RepeatabilityGraphs);
			InjectEccentricityGraphs(ref reportDocument, graphs.EccentricityGraphs);
			InjectUncertaintyGraphs(ref reportDocument, graphs.UncertaintyGraph);
			InjectGwpGraphs(ref reportDocument, graphs.GwpGraph);
			InjectEoiGraphs(ref reportDocument, graphs.EoiGraph);
			// The same error-of-indication result fills both the main EoiGraph element and the
			// annex element.
			InjectAnnexEoiGraphs(ref reportDocument, graphs.EoiGraph);
		}

		private static void InjectEccentricityGraphs(ref XDocument reportDocument, EccentricityGraph eccentricityGraphs)
		{
			// TestId elements are compared as text against the graph's TestId.ToString(), so both
			// must format the same way. Only the parent of the first match is updated.
			var eccentricityTestsToUpdate = reportDocument.Descendants("EccentricityTests").Descendants("TestId").Where(x => x.Value == eccentricityGraphs.TestId.ToString()).ToList();
			if (!eccentricityTestsToUpdate.Any())
			{
				return;
			}

			var eccentricityTest = eccentricityTestsToUpdate.First().Parent;

			InjectElement(ref eccentricityTest, "AsFoundGraph", eccentricityGraphs.AsFoundGraph);
			InjectElement(ref eccentricityTest, "AsFoundGraphWithTolerance", eccentricityGraphs.AsFoundGraphWithTolerance);
			InjectElement(ref eccentricityTest, "AsLeftGraph", eccentricityGraphs.AsLeftGraph);
			InjectElement(ref eccentricityTest, "AsLeftGraphWithTolerance", eccentricityGraphs.AsLeftGraphWithTolerance);
		}

		/// <summary>
		/// The search covers all descendants, not only direct children, so a nested element of that
		/// name is overwritten. A new element is appended as a direct child only when none exists.
		/// Setting Value replaces any existing content of the element.
		/// </summary>
		private static void InjectElement(ref XElement rootContainer, string injectedElementContainerName, string injectedElementValue)
		{
			var injectedElement = rootContainer.Descendants(injectedElementContainerName).FirstOrDefault();

			if (injectedElement == null)
			{
				injectedElement = new XElement(injectedElementContainerName);
				rootContainer.Add(injectedElement);
			}

			injectedElement.Value = injectedElementValue;
		}

		private static void InjectEoiGraphs(ref XDocument reportDocument, ErrorOfIndicationGraph eoiGraph)
		{
			var eoiElements = reportDocument.Descendants("EoiGraph").ToList();
			if (!eoiElements.Any())
			{
				return;
			}
			var eoiElement = eoiElements.First();
			// An empty or missing image leaves the existing EoiGraph content untouched.
			if (eoiGraph != null && !string.IsNullOrWhiteSpace(eoiGraph.EoiBase64StringGraph))
			{
				InjectElement(ref eoiElement, "EoiBase64StringGraph", eoiGraph.EoiBase64StringGraph);
				// bool.ToString() gives "True" or "False". Lowering it yields "true" or "false",
				// the XML boolean form.
				InjectElement(ref eoiElement, "ScaleBreakEnabled", eoiGraph.ScaleBreakEnabled.ToString().ToLower());
			}
		}

		private static void InjectAnnexEoiGraphs(ref XDocument reportDocument, ErrorOfIndicationGraph eoiGraph)
		{
			var eoiElements = reportDocument.Descendants("AnnexEoiGraphWithTolerance").ToList();
			if (!eoiElements.Any())
			{
				return;
			}
			var eoiElement = eoiElements.First();
			// The null-conditional covers a null graph, matching the explicit null check in
			// InjectEoiGraphs.
			if (!string.IsNullOrWhiteSpace(eoiGraph?.EoiBase64StringGraph))
			{
				InjectElement(ref eoiElement, "EoiBase64StringGraph", eoiGraph.EoiBase64StringGraph);
				InjectElement(ref eoiElement, "ScaleBreakEnabled", eoiGraph.ScaleBreakEnabled.ToString().ToLower());
			}
		}

		private static void InjectGwpGraphs(ref XDocument reportDocument, GwpGraph gwpGraph)
		{
			var gwpElements = reportDocument.Descendants("GwpGraph").ToList();
			if (!gwpElements.Any())
			{
				return;
			}
			var gwpElement = gwpElements.First();
			// Without an image the GwpGraph element keeps its current content.
			if (gwpGraph != null && !string.IsNullOrWhiteSpace(gwpGraph.GwpBase64StringGraph))
			{
				InjectElement(ref gwpElement, "GwpBase64StringGraph", gwpGraph.GwpBase64StringGraph);
			}
		}

		private static void InjectRepeatabilityGraphs(ref XDocument reportDocument, IEnumerable<RepeatabilityGraph> repeatabilityGraphs)
		{
			var repeatabilityTest = reportDocument.Descendants("RepeatabilityTests").ToList();
			if (!repeatabilityTest.Any())
			{
				return;
			}

			foreach (var graph in repeatabilityGraphs)
			{
				// Each graph's TestId is searched across all RepeatabilityTests sections, and only
				// the first match is filled. Graphs whose TestId matches no test are skipped.
				var testsToUpdate = repeatabilityTest.Descendants("TestId").Where(x => x.Value == graph.TestId.ToString()).ToList();
				if (testsToUpdate.Any())
				{
					var repeatability = testsToUpdate.First().Parent;
					InjectElement(ref repeatability, "Graph", graph.Graph);
					InjectElement(ref repeatability, "GraphWithTolerance", graph.GraphWithTolerance);
				}
			}
		}
		private static void InjectUncertaintyGraphs(ref XDocument reportDocument, MeasurementUncertaintyGraph uncertaintyGraph)
		{
			// Only the first MeasurementUncertaintyGraph containing a matching TestId receives the
			// absolute and relative images.
			var uncertaintyGraphsToUpdate = reportDocument.Descendants("MeasurementUncertaintyGraph")
				.Descendants("TestId").Where(x => x.Value == uncertaintyGraph.TestId.ToString()).ToList();
			if (!uncertaintyGraphsToUpdate.Any())
			{
				return;
			}

			var uncertaintyGraphElement = uncertaintyGraphsToUpdate.First().Parent;

			InjectElement(ref uncertaintyGraphElement, "UncertaintyGraphAbsolute", uncertaintyGraph.UncertaintyGraphAbsolute);
			InjectElement(ref uncertaintyGraphElement, "UncertaintyGraphRelative", uncertaintyGraph.UncertaintyGraphRelative);
		}
	}
}
