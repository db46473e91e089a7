using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TaskType entity.
    /// </summary>
    public interface ITaskType : IEntity, IEntity<ITaskType>
    {
        string Name { get; set; }
    }
}
