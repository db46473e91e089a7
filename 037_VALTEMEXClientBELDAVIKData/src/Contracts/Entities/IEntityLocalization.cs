/*
 * Generic localization whose LocalizedEntity is constrained to a self-typed entity T.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEntityLocalization<T> : ILocalization, IEntity 
        where T : IEntity, IEntity<T>
    {
        T LocalizedEntity { get; set; }
    }
}
