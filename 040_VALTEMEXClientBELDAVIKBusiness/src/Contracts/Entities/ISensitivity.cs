/*
 * A sensitivity entity that hangs off a model weighing configuration and carries decimal reference
 * weight, drift and tolerance values, a weight class, a drift unit and a nullable SensMethode
 * number.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Core;


namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
	/// <summary>
	/// Interface contract for a Sensitivity
	/// </summary>
    [ContractClass(typeof(SensitivityContracts))]
	public interface ISensitivity : IEntity<ISensitivity>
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
