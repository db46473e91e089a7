/*
 * Contract for a validatable pair of key and value strings attached to a service document type.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IServiceDocumentData : IEntity<IServiceDocumentData>, IValidate
    {
        IServiceDocumentType ServiceDocumentType { get; set; }

        string Key { get; set; }

        string Value { get; set; }
    }
}
