using VALTEMEX.Business.Core;
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Reason code and description recorded for a sub-status change.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ServiceSubStatusChangeReason : EntityBase<IServiceSubStatusChangeReason>, IServiceSubStatusChangeReason
    {
        #region Validate
        /// <summary>
        /// Validates the data in the entity.
        /// </summary>
        /// <returns>
        /// A validation result that is always valid.
        /// </returns>
        public override ValidationResult Validate()
        {
            // No field is checked, so an empty code or description is accepted.
            return new ValidationResult { IsValid = true };
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stays null until set, because there is no constructor default.
        /// </summary>
        public string Code { get; set; }
        public string Description { get; set; }


        #endregion
    }
}
