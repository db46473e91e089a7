/*
 * Declares a platter shape entity that carries only a name.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IPlatterShape : IEntity, IEntity<IPlatterShape>
    {
        string Name { get; set; }
    }
}
