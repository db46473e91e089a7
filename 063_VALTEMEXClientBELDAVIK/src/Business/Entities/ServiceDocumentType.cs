/*
 * Service document type with a system name and a separate display name; Validate returns a valid
 * result whatever either name holds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ServiceDocumentType : EntityBase<IServiceDocumentType>, IServiceDocumentType
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string SystemName { get; set; }
        public string DisplayName { get; set; }
    }
}
