/*
 * Stores a month as a code with a description, both plain virtual auto-properties.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Month : DataEntityBase<IMonth>, IMonth
    {
        #region Implementation of IMonth

        public virtual string Code
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        #endregion
    }
}
