/*
 * Declares a best measurement capability for a service provider and weight class, given as a
 * decimal coefficient and a decimal maximum. The weight class is typed as IEquipmentClass.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the BestMeasurementCapability entity.
    /// </summary>
    public interface IBestMeasurementCapability : IEntity<IBestMeasurementCapability>, IValidate
    {
        string ServiceProvider { get; set; }
        IEquipmentClass WeightClass { get; set; }
        decimal Coefficient { get; set; }
        decimal Maximum { get; set; }
    }
}
