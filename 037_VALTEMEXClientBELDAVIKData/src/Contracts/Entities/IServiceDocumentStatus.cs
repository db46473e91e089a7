using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceDocumentStatus entity, written from the members of Data/Entities/ServiceDocumentStatus.cs.
    /// </summary>
    public interface IServiceDocumentStatus : IEntity, IEntity<IServiceDocumentStatus>
    {
        string Name { get; set; }
    }
}
