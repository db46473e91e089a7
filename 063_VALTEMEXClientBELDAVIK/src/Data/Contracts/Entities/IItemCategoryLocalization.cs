/*
 * Attaches ILocalization's description and language to one item category.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IItemCategoryLocalization : ILocalization, IEntity, IEntity<IItemCategoryLocalization>
    {
        IItemCategory ItemCategory { get; set; }
    }
}
