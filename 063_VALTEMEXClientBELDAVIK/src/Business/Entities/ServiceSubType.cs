/*
 * Holds one service sub-type: a code, a description, an integer order, and flags for break-fix
 * enabled, hourly and whether it can be added to post-paid. Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    internal class ServiceSubType : EntityBase<IServiceSubType>, IServiceSubType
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

        public string Code { get; set; }        
        public string Description { get; set; }
        public bool BreakFixEnabled { get; set; }
        /// <summary>
        /// A plain int with no range check, so 0 is the default when it is never set.
        /// </summary>
        public int Order { get; set; }
        public bool Hourly { get; set; }
        public bool CanBeAddedToPostPaid { get; set; }
        #endregion
    }
}
