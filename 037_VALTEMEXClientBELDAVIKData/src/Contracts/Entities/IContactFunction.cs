/*
 * Contact function lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContactFunction : IEntity, IEntity<IContactFunction>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
