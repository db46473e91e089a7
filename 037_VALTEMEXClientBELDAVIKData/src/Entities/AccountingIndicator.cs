using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    /// <summary>
    /// Lookup of accounting indicators, described per language by AccountingIndicatorLocalization.
    /// </summary>
    public class AccountingIndicator : DataEntityBase<IAccountingIndicator>, IAccountingIndicator
    {
        #region Properties

        /// <summary>
        /// Code that represents the Accounting Indicator
        /// </summary>
        public virtual string Code
        {
            get;
            set;
        }

        /// <summary>
        /// The Description of the Accounting Indicator
        /// </summary>
        public virtual string Description
        {
            get;
            set;
        }

        #endregion
    }
}
