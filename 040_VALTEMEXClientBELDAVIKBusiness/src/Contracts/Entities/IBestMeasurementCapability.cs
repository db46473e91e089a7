using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the BestMeasurementCapability entity, written from the members of Entities/BestMeasurementCapability.cs.
    /// </summary>
    public interface IBestMeasurementCapability : IEntity<IBestMeasurementCapability>, IValidate
    {
        string ServiceProvider { get; set; }
        IEquipmentClass WeightClass { get; set; }
        decimal Coefficient { get; set; }
        decimal Maximum { get; set; }
    }
}
