using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for Speed UoM.
    /// </summary>
	[ContractClass(typeof(SpeedUnitOfMeasureContracts))]
    public interface ISpeedUnitOfMeasure : IEntity<ISpeedUnitOfMeasure>, ICacheable
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        string Name { get; set; }
    }
}
