using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures a BreakFixCause object implements.
    /// </summary>
    public interface IBreakFixCause : IEntity<IBreakFixCause>
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures a BreakFixCauseLocalization object implements.
    /// </summary>
    public interface IBreakFixCauseLocalization : ILocalization, IEntity<IBreakFixCauseLocalization>
    {
        /// <summary>
        /// Gets or sets the break fix cause the localization belongs to.
        /// </summary>
        IBreakFixCause BreakFixCause { get; set; }
    }

    /// <summary>
    /// Defines required method signatures a BreakFixComponent object implements.
    /// </summary>
    public interface IBreakFixComponent : IEntity<IBreakFixComponent>
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures a BreakFixComponentLocalization object implements.
    /// </summary>
    public interface IBreakFixComponentLocalization : ILocalization, IEntity<IBreakFixComponentLocalization>
    {
        /// <summary>
        /// Gets or sets the break fix component the localization belongs to.
        /// </summary>
        IBreakFixComponent BreakFixComponent { get; set; }
    }

    /// <summary>
    /// Defines required method signatures a BreakFixRepair object implements.
    /// </summary>
    public interface IBreakFixRepair : IEntity<IBreakFixRepair>
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures a BreakFixRepairLocalization object implements.
    /// </summary>
    public interface IBreakFixRepairLocalization : ILocalization, IEntity<IBreakFixRepairLocalization>
    {
        /// <summary>
        /// Gets or sets the break fix repair the localization belongs to.
        /// </summary>
        IBreakFixRepair BreakFixRepair { get; set; }
    }
}
