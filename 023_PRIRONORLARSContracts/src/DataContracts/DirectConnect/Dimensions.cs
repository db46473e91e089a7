using System;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [Serializable]
    public sealed class Dimensions
    {
        /// <summary>
        /// Unit of measure for the Dimentions (L/W/H).
        /// </summary>
        public string DimensionsUOM { get; init; }

        /// <summary>
        /// Length
        /// </summary>
        public double Length { get; init; }

        /// <summary>
        /// Width
        /// </summary>
        public double Width { get; init; }

        /// <summary>
        /// Height
        /// </summary>
        public double Height { get; init; }
    }
}
