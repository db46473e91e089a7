/*
 * Cacheable length unit identified only by Name, which also serves as its Key; for Name "mm", Key
 * is "mm". Validate always succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class LengthUnitOfMeasure : EntityBase<ILengthUnitOfMeasure>, ILengthUnitOfMeasure, ICacheable
    {
        public string Name { get; set; }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Key { get { return Name; } }
    }
}
