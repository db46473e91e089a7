/*
 * Contract for a sensitivity setting tied to a model weighing configuration: reference weight,
 * drift, tolerance, a weight class string and the unit in which the drift is expressed.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ISensitivity: IEntity<ISensitivity>
    {
        // Configuration
        IModelWeighingConfiguration Configuration { get; set; }

        // Reference Weight
        decimal ReferenceWeight { get; set; }

        // Sensitivity Drift
        decimal SensitivityDrift { get; set; }

        // Tolerance
        decimal Tolerance { get; set; }

        // Weighing Class
        string WeightClass { get; set; }

        // Sensitivity Drift unit of measure
        ISensitivityDriftUnitOfMeasure SensitivityDriftUnitOfMeasure { get; set; }

        /// <summary>
        /// SensMethode is nullable; null means none is stored.
        /// </summary>
        int? SensMethode { get; set; }
    }
}
