using System.Diagnostics.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for Unit of Measure.
    /// </summary>
	[ContractClass(typeof(UnitOfMeasureContracts))]
    public interface IUnitOfMeasure : IEntity<IUnitOfMeasure>, ICacheable
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        string Name { get; set; }
    }
}
