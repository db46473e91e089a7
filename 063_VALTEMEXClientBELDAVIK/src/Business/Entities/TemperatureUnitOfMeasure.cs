/*
 * Names a temperature unit of measure. Its cache key is the name itself, and Validate accepts
 * every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    internal class TemperatureUnitOfMeasure : VALTEMEX.Business.Core.EntityBase<ITemperatureUnitOfMeasure>, ITemperatureUnitOfMeasure
    {
        #region Properties
        
        public string Name { get; set; }

        #endregion

        #region IValidate Properties
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region ICacheable Implementation

        /// <summary>
        /// A pseudo-key for the cached objects
        /// </summary>
        public string Key
        {
            // Returns Name unchanged, so two units with the same name produce the same key, and a
            // null Name produces a null key.
            get { return this.Name; }
        }

        #endregion
    }
}
