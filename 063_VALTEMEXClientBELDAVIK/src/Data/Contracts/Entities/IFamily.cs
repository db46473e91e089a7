/*
 * Declares a family entity that carries only a name.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IFamily : IEntity, IEntity<IFamily>
    {
        string Name { get; set; }
    }
}
