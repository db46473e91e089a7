/*
 * Link entity joining one contact change to one contact function. It does not override Validate,
 * so validation comes from the base class.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ContactChange_Function : EntityBase<IContactChange_Function>, IContactChange_Function
    {
        public IContactFunction Function { get; set; }

        public IContactChange Change { get; set; }
    }
}
