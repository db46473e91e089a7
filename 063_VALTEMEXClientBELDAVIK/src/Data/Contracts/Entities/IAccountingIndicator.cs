using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an AccountingIndicator object must implement.
    /// </summary>
    public interface IAccountingIndicator : IEntity<IAccountingIndicator>
    {
        /// <summary>
        /// Gets or sets the accounting indicator code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the accounting indicator description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures an AccountingIndicatorLocalization object must implement.
    /// </summary>
    public interface IAccountingIndicatorLocalization : ILocalization, IEntity<IAccountingIndicatorLocalization>
    {
        /// <summary>
        /// Gets or sets the accounting indicator the localization belongs to.
        /// </summary>
        IAccountingIndicator AccountingIndicator { get; set; }
    }
}
