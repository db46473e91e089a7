/*
 * Represents a service document type by a system name and a display name. Validate accepts every
 * instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ServiceDocumentType : EntityBase<IServiceDocumentType>, IServiceDocumentType
    {
        public string SystemName { get; set; }
        public string DisplayName { get; set; }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
