/*
 * Declares a link record joining one contact change to one contact function, so that a change can
 * list several functions.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ContactChange_Function entity.
    /// </summary>
    public interface IContactChange_Function : IEntity<IContactChange_Function>, IValidate
    {
        IContactFunction Function { get; set; }
        IContactChange Change { get; set; }
    }
}
