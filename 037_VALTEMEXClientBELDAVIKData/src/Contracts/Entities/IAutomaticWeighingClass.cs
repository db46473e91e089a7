/*
 * Automatic weighing class lookup entry identified only by its Name.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAutomaticWeighingClass : IEntity, IEntity<IAutomaticWeighingClass>
    {
        string Name { get; set; }
    }
}
