using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the Status entity.
    /// </summary>
    public interface IStatus : IEntity, IEntity<IStatus>
    {
        string Name { get; set; }
    }
}
