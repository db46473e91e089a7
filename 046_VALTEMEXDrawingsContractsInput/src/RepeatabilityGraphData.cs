namespace VALTEMEX.Drawings.Contracts.Input;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// Repeatability data.
/// </summary>
[Serializable]
public class RepeatabilityGraphData : ICloneable
{
	/// <summary>
	/// Initializes a new instance of the <see cref="RepeatabilityGraphData"/> class.
	/// </summary>
	public RepeatabilityGraphData()
	{
		// Start with an empty list so items can be added, also by a deserializer, without a null
		// check.
		this.TestData = new ();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="RepeatabilityGraphData"/> class.
	/// </summary>
	/// <param name="testId">The test id.</param>
	public RepeatabilityGraphData(Guid testId)
		: this()
	{
		// Chaining to the parameterless constructor leaves TestData empty rather than null.
		this.TestId = testId;
	}

	/// <summary>Initializes a new instance of the <see cref="RepeatabilityGraphData" /> class as a copy of another instance.</summary>
	/// <param name="other">The other.</param>
	private RepeatabilityGraphData(RepeatabilityGraphData other)
	{
		this.TestId = other.TestId;
		// Each item is cloned so the copy is independent of the source. other.TestData must not be
		// null, although its public setter allows it.
		this.TestData = new List<RepeatabilityTestData>(other.TestData.Select(x => (RepeatabilityTestData)x.Clone()));
	}

	/// <summary>
	/// Gets the test id.
	/// </summary>
	/// <value>The test id.</value>
	public Guid TestId { get; set; }

	/// <summary>
	/// Gets the data of each test.
	/// </summary>
	[XmlArray("Data")]
	[XmlArrayItem("TestData")]
	public List<RepeatabilityTestData> TestData { get; set; }

	/// <summary>Creates a new object that is a copy of the current instance.</summary>
	/// <returns>A new object that is a copy of this instance.</returns>
	public object Clone()
	{
		return new RepeatabilityGraphData(this);
	}
}
