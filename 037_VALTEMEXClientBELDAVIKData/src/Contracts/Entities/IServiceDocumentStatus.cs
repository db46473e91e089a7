using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceDocumentStatus entity.
    /// </summary>
    public interface IServiceDocumentStatus : IEntity, IEntity<IServiceDocumentStatus>
    {
        string Name { get; set; }
    }
}
