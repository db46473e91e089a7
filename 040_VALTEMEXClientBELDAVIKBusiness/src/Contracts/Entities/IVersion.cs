using System;
using System.Diagnostics.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for Version.
    /// </summary>
	[ContractClass(typeof(VersionContracts))]
    public interface IVersion : IEntity<IVersion>
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        Version Name { get; set; }
    }
}
