using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the EnvironmentalFactorLocalization entity: the entity holds its factor and
    /// language as the mapped classes, so the contract names them so.
    /// </summary>
    public interface IEnvironmentalFactorLocalization : IEntity, IEntity<IEnvironmentalFactorLocalization>
    {
        EnvironmentalFactor EnvironmentalFactor { get; set; }
        Language Language { get; set; }
        string Description { get; set; }
    }
}
