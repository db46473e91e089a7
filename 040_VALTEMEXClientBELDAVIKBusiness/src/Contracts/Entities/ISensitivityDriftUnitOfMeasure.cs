/*
 * A named unit entity that ISensitivity points to for its drift; unlike ISensitivity, it also
 * implements IValidate.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
	[ContractClass(typeof(SensitivityDriftUnitOfMeasureContracts))]
	public interface ISensitivityDriftUnitOfMeasure: IEntity<ISensitivityDriftUnitOfMeasure>, IValidate
	{
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        string Name { get; set; }
	}
}
