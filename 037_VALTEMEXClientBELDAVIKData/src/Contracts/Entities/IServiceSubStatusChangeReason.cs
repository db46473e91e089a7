using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceSubStatusChangeReason entity.
    /// </summary>
    public interface IServiceSubStatusChangeReason : IEntity, IEntity<IServiceSubStatusChangeReason>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
