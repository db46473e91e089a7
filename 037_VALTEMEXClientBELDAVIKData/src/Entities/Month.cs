/*
 * Lookup row for a month, a Code and a Description, translated through MonthLocalization.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Month : DataEntityBase<IMonth>, IMonth
    {
        #region Constructors

        public Month()
            : base()
        {
        }

        #endregion

        #region Properties

        public virtual string Code { get; set; }

        public virtual string Description { get; set; }

        #endregion
    }
}
