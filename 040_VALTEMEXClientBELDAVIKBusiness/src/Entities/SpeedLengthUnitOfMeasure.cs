/*
 * Represents a speed length unit of measure. It is made cacheable through ICacheable by using the
 * unit text as its key.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class SpeedLengthUnitOfMeasure : EntityBase<ISpeedLengthUnitOfMeasure>, ISpeedLengthUnitOfMeasure, ICacheable
    {
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// The key mirrors UnitOfMeasure, so changing the unit changes the cache key, and a null
        /// unit gives a null key.
        /// </summary>
        public string Key
        {
            get { return this.UnitOfMeasure; }
        }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
