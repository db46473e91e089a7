/*
 * Declares one key–value entry of data attached to a service document type; both key and value are
 * plain strings.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceDocumentData entity.
    /// </summary>
    public interface IServiceDocumentData : IEntity, IEntity<IServiceDocumentData>
    {
        IServiceDocumentType ServiceDocumentType { get; set; }
        string Key { get; set; }
        string Value { get; set; }
    }
}
