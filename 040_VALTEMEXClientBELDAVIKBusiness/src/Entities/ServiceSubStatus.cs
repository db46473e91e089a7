/*
 * Represents a service sub-status with serviced and completed flags, a SAPZCode, an integer
 * priority and a name. It is exposed to caching through ICacheable.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ServiceSubStatus : EntityBase<IServiceSubStatus>, IServiceSubStatus, ICacheable
    {
        public bool IsServiced { get; set; }
        public bool IsCompleted { get; set; }
        public string SAPZCode { get; set; }
        public int Priority { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The cache key is Name itself, so two sub-statuses with the same name share a key, and a
        /// null Name gives a null key.
        /// </summary>
        public string Key
        {
            get { return Name; }
        }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
