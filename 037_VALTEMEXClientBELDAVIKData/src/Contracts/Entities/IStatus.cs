using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the Status entity, written from the members of Data/Entities/Status.cs.
    /// </summary>
    public interface IStatus : IEntity, IEntity<IStatus>
    {
        string Name { get; set; }
    }
}
