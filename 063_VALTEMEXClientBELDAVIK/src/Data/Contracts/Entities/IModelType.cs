using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Category of models.
    /// </summary>
    public interface IModelType : IEntity<IModelType>
    {
        string Name { get; set; }
    }
}
