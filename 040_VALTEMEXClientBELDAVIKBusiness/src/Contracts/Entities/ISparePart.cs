using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Spare part
    /// </summary>
    [ContractClass(typeof(SparePartContracts))]
    public interface ISparePart : IEntity<ISparePart>, IValidate
    {
        /// <summary>
        /// Gets or sets the part number.
        /// </summary>
        string PartNumber { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the unit of measure.
        /// </summary>
        string UnitOfMeasure { get; set; }

        /// <summary>
        /// Gets or sets if parts are recommended to carry.
        /// </summary>
        bool RecommendedCarry { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        int? Quantity { get; set; }

        /// <summary>
        /// Gets or sets the quantity taken.
        /// </summary>
        long? QuantityTaken { get; set; }

        /// <summary>
        /// Gets or sets if the spare part has serial numbers.
        /// </summary>
        bool? IsSerialized { get; set; }

        /// <summary>
        /// Separate from IsSerialized; it is a flag of its own on the part.
        /// </summary>
        bool IsNLag { get; set; }

        /// <summary>
        /// Gets or sets the spare part serial numbers
        /// </summary>
        IList<ISparePartSerialNumber> SerialNumbers { get; set; }
    }
}
