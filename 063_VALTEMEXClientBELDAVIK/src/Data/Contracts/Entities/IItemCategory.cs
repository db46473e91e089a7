/*
 * Declares an item category as a code and description with a post-paid flag.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IItemCategory : IEntity, IEntity<IItemCategory>
    {
        string Code { get; set; }
        string Description { get; set; }
        bool IsPostPaid { get; set; }
    }
}
