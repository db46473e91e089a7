using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures a BestMeasurementCapability object must implement.
    /// </summary>
    public interface IBestMeasurementCapability : IEntity<IBestMeasurementCapability>
    {
        /// <summary>
        /// Gets or sets the service provider.
        /// </summary>
        string ServiceProvider { get; set; }

        /// <summary>
        /// Gets or sets the weight class.
        /// </summary>
        IEquipmentClass WeightClass { get; set; }

        /// <summary>
        /// Gets or sets the coefficient.
        /// </summary>
        decimal Coefficient { get; set; }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        decimal Maximum { get; set; }
    }
}
