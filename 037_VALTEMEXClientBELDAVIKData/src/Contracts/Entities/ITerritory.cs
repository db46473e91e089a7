using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the Territory entity.
    /// </summary>
    public interface ITerritory : IEntity, IEntity<ITerritory>
    {
        string ServiceTerritory { get; set; }
        string ServiceProvider { get; set; }
    }
}
