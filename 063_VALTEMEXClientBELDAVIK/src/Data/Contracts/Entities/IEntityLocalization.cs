/*
 * Generic localization bound to any entity type T that is also IEntity<T>.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEntityLocalization<T> : ILocalization, IEntity where T : IEntity, IEntity<T>
    {
        T LocalizedEntity { get; set; }
    }
}
