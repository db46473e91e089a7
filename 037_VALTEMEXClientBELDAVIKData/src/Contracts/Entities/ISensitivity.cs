/*
 * Declares a sensitivity record tied to a model weighing configuration: reference weight, drift,
 * tolerance and weight class, with the drift's unit as its own entity.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the Sensitivity entity.
    /// </summary>
    public interface ISensitivity : IEntity, IEntity<ISensitivity>
    {
        IModelWeighingConfiguration Configuration { get; set; }
        decimal ReferenceWeight { get; set; }
        decimal SensitivityDrift { get; set; }
        decimal Tolerance { get; set; }
        string WeightClass { get; set; }
        ISensitivityDriftUnitOfMeasure SensitivityDriftUnitOfMeasure { get; set; }
        int? SensMethode { get; set; }
    }
}
