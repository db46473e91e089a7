/*
 * Describes a spare part by part number, description and unit of measure, with carry, cancelled
 * and N-lag flags, optional quantities, an optional serialized flag and a list of serial numbers.
 * Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    internal class SparePart : EntityBase<ISparePart>, ISparePart
    {
        #region IValidate Methods

        /// <summary>
        /// Validates the data in the entity.
        /// </summary>
        /// <returns>
        /// A validation result that is always valid.
        /// </returns>
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region Properties

        public string PartNumber { get; set; }

        public string Description { get; set; }

        public string UnitOfMeasure { get; set; }

        public bool RecommendedCarry { get; set; }

        /// <summary>
        /// Nullable, so "no quantity" (null) is distinct from a quantity of 0.
        /// </summary>
        public int? Quantity { get; set; }

        /// <summary>
        /// A nullable long, unlike Quantity, which is a nullable int.
        /// </summary>
        public long? QuantityTaken { get; set; }
        public bool IsCancelled { get; set; }

        /// <summary>
        /// Nullable, so an unknown serialized state stays separate from false.
        /// </summary>
        public bool? IsSerialized { get; set; }

        public bool IsNLag { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null until it is assigned.
        /// </summary>
        public IList<ISparePartSerialNumber> SerialNumbers { get; set; }

        #endregion

    }
}
