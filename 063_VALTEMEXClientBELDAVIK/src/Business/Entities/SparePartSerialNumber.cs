using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Serial number of one unit of a serialized spare part.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class SparePartSerialNumber : EntityBase<ISparePartSerialNumber>, ISparePartSerialNumber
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
            // Has no rules, so neither uniqueness nor presence of the serial number is checked.
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region Properties

        public string SerialNumber { get; set; }

        /// <summary>
        /// Points back to the part this serial number belongs to.
        /// </summary>
        public ISparePart SparePart { get; set; }
        
        #endregion
     }
}
