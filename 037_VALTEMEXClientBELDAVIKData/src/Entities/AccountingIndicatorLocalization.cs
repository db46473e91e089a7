/*
 * Holds one translated description of an accounting indicator. Each row pairs an indicator with a
 * language and carries the text for that pair.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AccountingIndicatorLocalization : DataEntityBase<IAccountingIndicatorLocalization>, IAccountingIndicatorLocalization
    {
        #region Properties

        /// <summary>
        /// Points back to the indicator being translated; the indicator's Code stays on that
        /// entity, and only the Description text varies per row here.
        /// </summary>
        public virtual IAccountingIndicator AccountingIndicator
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        public virtual ILanguage Language
        {
            get;
            set;
        }

        #endregion
    }
}
