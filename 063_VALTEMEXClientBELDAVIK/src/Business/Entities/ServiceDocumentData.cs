/*
 * One key and value string for a service document type; Key is an ordinary settable string here,
 * and Validate accepts entries with any key, value or type.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ServiceDocumentData : EntityBase<IServiceDocumentData>, IServiceDocumentData
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public IServiceDocumentType ServiceDocumentType { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
