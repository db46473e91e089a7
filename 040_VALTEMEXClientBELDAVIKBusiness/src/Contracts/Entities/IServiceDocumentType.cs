/*
 * A document type entity with separate system and display names, referenced by both document data
 * entries and queue entries.
 */
using VALTEMEX.Core;
using System.Diagnostics.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    [ContractClass(typeof(ServiceDocumentTypeContracts))]
    public interface IServiceDocumentType : IEntity<IServiceDocumentType>
    {
        string SystemName { get; set; }
        string DisplayName { get; set; }
    }
}
