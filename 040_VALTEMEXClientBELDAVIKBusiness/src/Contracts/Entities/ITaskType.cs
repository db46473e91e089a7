using System.Diagnostics.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for Task Type.
    /// </summary>
    [ContractClass(typeof(TaskTypeContracts))]
    public interface ITaskType : IEntity<ITaskType>, ICacheable
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        string Name { get; set; }
    }
}
