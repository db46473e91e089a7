/*
 * Link entity joining one contact change to one contact function.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContactChange_Function : IEntity, IEntity<IContactChange_Function>
    {
        IContactFunction Function { get; set; }
        IContactChange Change { get; set; }
    }
}
