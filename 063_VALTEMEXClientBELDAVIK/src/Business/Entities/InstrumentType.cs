/*
 * Internal code and description pair for an instrument type; Validate returns a new valid result
 * every time and checks neither property.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class InstrumentType : EntityBase<IInstrumentType>, IInstrumentType
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Code { get; set; }
        public string Description { get; set; }
    }
}
