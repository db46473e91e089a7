/*
 * Holds a contact function as a code and description pair on top of DataEntityBase; each member is
 * a virtual auto-property with no logic.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContactFunction : DataEntityBase<IContactFunction>, IContactFunction
    {
        #region Implementation of IContactFunction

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
