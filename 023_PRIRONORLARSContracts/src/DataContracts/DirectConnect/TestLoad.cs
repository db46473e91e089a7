using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class TestLoad
    {
        /// <summary>
        /// Unique identifier corresponding to the PDK configuration for the Test Load.
        /// </summary>
        public string TestLoadID { get; init; }

        /// <summary>
        /// Test Load Name.
        /// </summary>
        public string TestLoadName { get; init; }

        /// <summary>
        /// Dimensions
        /// </summary>
        public Dimensions Dimensions { get; init; }

        /// <summary>
        /// Mass
        /// </summary>
        public Mass Mass { get; init; }

        public Collection<TargetConveyor> TargetConveyors { get; init; }

        public TargetSpeed TargetSpeed { get; init; }

        public TargetThroughput TargetThroughput { get; init; }

        /// <summary>
        /// This value has no unit; how it is applied to measurements is decided by the code that
        /// reads it.
        /// </summary>
        public double CorrectionFactor { get; init; }

        public ArticlePhoto ArticlePhoto { get; init; }
    }
}
