/*
 * Join entity linking one contact change to one contact function, so a change can carry several
 * functions.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContactChange_Function : DataEntityBase<IContactChange_Function>, IContactChange_Function
    {
        public virtual IContactFunction Function { get; set; }
        public virtual IContactChange Change { get; set; }
    }
}
