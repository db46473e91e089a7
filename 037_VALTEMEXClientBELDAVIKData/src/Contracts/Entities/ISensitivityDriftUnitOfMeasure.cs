using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SensitivityDriftUnitOfMeasure entity.
    /// </summary>
    public interface ISensitivityDriftUnitOfMeasure : IEntity, IEntity<ISensitivityDriftUnitOfMeasure>
    {
        string Name { get; set; }
    }
}
