using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Event types used in the calibration application.
    /// Ex. Application startup, Communication Event.
    /// </summary>
    class EventType : EntityBase<IEventType>, IEventType
    {
        /// <summary>
        /// Lookup entity with no rules, so Validate always succeeds.
        /// </summary>
        public override ValidationResult Validate()
        {
            return new ValidationResult {IsValid = true};
        }

        public string Name { get; set; }

        /// <summary>
        /// Read-only and taken from Name, so renaming an event type also changes its Key.
        /// </summary>
        public string Key
        {
            get { return this.Name; }
        }
    }
}
