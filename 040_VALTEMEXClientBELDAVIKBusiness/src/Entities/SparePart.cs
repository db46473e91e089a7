/*
 * Internal spare part entity carrying part number, description, unit of measure, quantities,
 * serialization details and status flags.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class SparePart : EntityBase<ISparePart>, ISparePart
    {
        public string PartNumber { get; set; }

        public string Description { get; set; }

        public string UnitOfMeasure { get; set; }

        public bool RecommendedCarry { get; set; }

        /// <summary>
        /// Quantity is an int?, while QuantityTaken is a long?; null in either means no value
        /// rather than 0.
        /// </summary>
        public int? Quantity { get; set; }

        public long? QuantityTaken { get; set; }

        public bool IsCancelled { get; set; }

        /// <summary>
        /// IsSerialized is nullable, so unknown stays distinct from false. SerialNumbers is not
        /// initialized here and is null until assigned.
        /// </summary>
        public bool? IsSerialized { get; set; }
        public bool IsNLag { get; set; }
        public IList<ISparePartSerialNumber> SerialNumbers { get; set; }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
