/*
 * Cacheable lookup for a dimensioner type whose Key is its Type string. For Type "X", Key reads
 * "X"; a null Type gives a null Key. Validate always succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class DimensionerType : EntityBase<IDimensionerType>, IDimensionerType, ICacheable
    {
        public string Type { get; set; }

        public string Key { get { return Type; } }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Description { get; set; }
    }
}
