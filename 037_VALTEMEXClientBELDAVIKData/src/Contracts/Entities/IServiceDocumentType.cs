using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceDocumentType entity.
    /// </summary>
    public interface IServiceDocumentType : IEntity, IEntity<IServiceDocumentType>
    {
        string SystemName { get; set; }
        string DisplayName { get; set; }
    }
}
