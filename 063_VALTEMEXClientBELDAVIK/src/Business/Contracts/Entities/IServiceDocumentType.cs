/*
 * Contract for a document type with an internal system name and a separate display name.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IServiceDocumentType : IEntity<IServiceDocumentType>
    {
        string SystemName { get; set; }
        string DisplayName { get; set; }
    }
}
