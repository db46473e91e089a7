/*
 * Best measurement capability for a service provider and a weight class, given as a decimal
 * coefficient and a decimal maximum.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IBestMeasurementCapability : IEntity, IEntity<IBestMeasurementCapability>
    {

        string ServiceProvider { get; set; }
        IEquipmentClass WeightClass { get; set; }
        decimal Coefficient { get; set; }
        decimal Maximum { get; set; }
    }
}
