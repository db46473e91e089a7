/*
 * Names a speed unit of measure. Its cache key is the name itself, and Validate accepts every
 * instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    public class SpeedUnitOfMeasure : VALTEMEX.Business.Core.EntityBase<ISpeedUnitOfMeasure>, ISpeedUnitOfMeasure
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
        /// The cachable key
        /// </summary>
        public string Key
        {
            // Returns Name unchanged, so two units with the same name share a key, and a null Name
            // gives a null key.
            get { return this.Name; }
        }

        #endregion
    }
}
