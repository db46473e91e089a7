/*
 * A temperature setting linked to a model weighing configuration; of the members declared here,
 * all the numeric ones are marked obsolete, and only the configuration and unit are left unmarked.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for Temperature.
    /// </summary>
	[ContractClass(typeof(TemperatureContracts))]
    public interface ITemperature : IEntity<ITemperature>
    {
        IModelWeighingConfiguration Configuration { get; set; }
        /// <summary>
        /// Code that reads or writes a member marked this way is warned with the attached message,
        /// but the member remains part of the contract.
        /// </summary>
        [Obsolete("Not needed in new Service Method")]
        long Order { get; set; }

        [Obsolete("Not needed in new Service Method")]
        long TimeInterval { get; set; }
        [Obsolete("Not needed in new Service Method")]
        long TargetTemp { get; set; }
        [Obsolete("Not needed in new Service Method")]
        long ToleranceAbove { get; set; }
        [Obsolete("Not needed in new Service Method")]
        long ToleranceBelow { get; set; }

        ITemperatureUnitOfMeasure UnitOfMeasure { get; set; }
    }
}
