/*
 * Stores one key/value pair tied to a service document type, like a row of per-type document data.
 * Validate accepts every pair.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ServiceDocumentData : EntityBase<IServiceDocumentData>, IServiceDocumentData
    {
        public IServiceDocumentType ServiceDocumentType { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }

}
