 /*
  * Holds the graph outputs of a set of tests as XML-serializable objects. Graphs groups one graph
  * object per kind, plus lists for repeatability and dimensioning graphs. Each graph type derives
  * from GraphBase, which gives it a TestId. Graphs creates only the eccentricity graph itself, so
  * every other member stays null until a caller assigns it. Each graph keeps its images as string
  * properties, which the caller or XmlSerializer sets.
  */
 namespace VALTEMEX.Drawings.Contracts.Output
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using VALTEMEX.Drawings.Contracts.Input;

    [Serializable]
    public class Graphs
    {
        public Graphs()
        {
            // The eccentricity graph gets a fresh random TestId from the GraphBase default
            // constructor.
            EccentricityGraphs = new EccentricityGraph();
        }

        public EccentricityGraph EccentricityGraphs { get; set; }

        /// <summary>
        /// Serialized as a RepeatabilityGraphs element that wraps one RepeatabilityGraph element
        /// per entry; the list itself starts null.
        /// </summary>
        [XmlArray("RepeatabilityGraphs")]
        [XmlArrayItem("RepeatabilityGraph")]
        public List<RepeatabilityGraph> RepeatabilityGraphs { get; set; }

        public MeasurementUncertaintyGraph UncertaintyGraph { get; set; }
        public GwpGraph GwpGraph { get; set; }
        public ErrorOfIndicationGraph EoiGraph { get; set; }
        public List<DimensioningGraph> DimensioningGraphs { get; set; }
        public BarcodeGraph BarcodeGraph { get; set; }
    }


    /// <summary>
    /// XmlInclude lets XmlSerializer write and read each listed subclass wherever a member is
    /// declared as GraphBase.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(MeasurementUncertaintyGraph))]
    [XmlInclude(typeof(ErrorOfIndicationGraph))]
    [XmlInclude(typeof(EccentricityGraph))]
    [XmlInclude(typeof(RepeatabilityGraph))]
    [XmlInclude(typeof(GwpGraph))]
    public abstract class GraphBase
    {
        [XmlElement("TestId")]
        public Guid TestId { get; set; }

        /// <summary>
        /// Each parameterless construction draws a new Guid. During XmlSerializer deserialization,
        /// a TestId element read afterwards replaces it.
        /// </summary>
        public GraphBase()
        {
            this.TestId = Guid.NewGuid();
        }

        public GraphBase(Guid testId)
        {
            this.TestId = testId;
        }

    }

    [Serializable]
    public class EccentricityGraph : GraphBase
    {
        public EccentricityGraph()
        {
        }

        public EccentricityGraph(Guid testId) : base(testId)
        {
        }

        public string AsFoundGraph { get; set; }
        public string AsFoundGraphWithTolerance { get; set; }
        public string AsLeftGraph { get; set; }
        public string AsLeftGraphWithTolerance { get; set; }
    }

    [Serializable]
    public class RepeatabilityGraph : GraphBase
    {
        public RepeatabilityGraph()
        {
        }

        public RepeatabilityGraph(Guid testId) : base(testId)
        {
        }

        public string Graph { get; set; }
        public string GraphWithTolerance { get; set; }
    }

    [Serializable]
    public class GwpGraph : GraphBase
    {
        /// <summary>
        /// Both constructors set the string to empty rather than null, unlike the other graph
        /// types, whose strings start null.
        /// </summary>
        public GwpGraph()
        {
            GwpBase64StringGraph = "";
        }

        public GwpGraph(Guid testId) : base(testId)
        {
            GwpBase64StringGraph = "";
        }

        public string GwpBase64StringGraph { get; set; }
    }

    [Serializable]
    public class MeasurementUncertaintyGraph : GraphBase
    {
        public MeasurementUncertaintyGraph()
        {
        }

        public MeasurementUncertaintyGraph(Guid testId) : base(testId)
        {
        }

        public string UncertaintyGraphAbsolute { get; set; }
        public string UncertaintyGraphRelative { get; set; }
    }

    [Serializable]
    public class ErrorOfIndicationGraph : GraphBase
    {
        public ErrorOfIndicationGraph()
        {
        }

        public ErrorOfIndicationGraph(Guid testId) : base(testId)
        {
        }

        public string EoiBase64StringGraph { get; set; }
        
        public bool ScaleBreakEnabled { get; set; }
    }

    [Serializable]
    public class DimensioningGraph : GraphBase
    {

        /// <summary>
        /// Only a test type is taken here, so the TestId comes from the GraphBase default
        /// constructor and is a new Guid.
        /// </summary>
        public DimensioningGraph(DimensioningTestType testType)
        {
            TestType = testType;
        }

        public DimensioningGraph(DimensioningTestType testType, string base64StringGraph)
        {
            TestType = testType;
            Base64StringGraph = base64StringGraph;
        }

        /// <summary>
        /// Private, so code outside the class cannot create a dimensioning graph without a test
        /// type.
        /// </summary>
        private DimensioningGraph() { }
        public string Base64StringGraph { get; set; }

        public DimensioningTestType TestType { get; set; }
    }

    [Serializable]
    public class BarcodeGraph: GraphBase
    {
        /// <summary>
        /// The TestId again comes from a new Guid, since no constructor here passes one to
        /// GraphBase.
        /// </summary>
        public BarcodeGraph(string base64StringGraph)
        {
            Base64StringGraph = base64StringGraph;
        }

        public BarcodeGraph()
        {

        }

        public string Base64StringGraph { get; set; }
    }

}
