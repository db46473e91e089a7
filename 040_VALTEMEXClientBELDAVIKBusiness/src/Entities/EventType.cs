/*
 * Defines a named event type that can be cached, with its cache key taken from its name.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class EventType : EntityBase<IEventType>, IEventType, ICacheable
    {
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            result.IsValid = true; 
            return result;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Key has no setter and reads Name on each call, so renaming changes the key and a null
        /// Name gives a null Key.
        /// </summary>
        public string Key
        {
            get
            {
                return this.Name;
            }
        }
    }
}
