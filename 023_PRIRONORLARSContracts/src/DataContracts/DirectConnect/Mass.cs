using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class Mass
    {
        /// <summary>
        /// Mass unit of measure.
        /// </summary>
        public string MassUOM { get; init; }

        /// <summary>
        /// Nominal Net Weight of the Test Load.
        /// </summary>
        public double NominalNetWeight { get; init; }

        /// <summary>
        /// Nominal Tare Weight of the Test Load.
        /// </summary>
        public double NominalTareWeight { get; init; }

        /// <summary>
        /// Nominal Gross Weight of the Test Load.
        /// </summary>
        public double NominalGrossWeight { get; init; }
    }
}
