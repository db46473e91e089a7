/*
 * Declares a length unit of measure that carries only a name.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ILengthUnitOfMeasure : IEntity, IEntity<ILengthUnitOfMeasure>
    {
        string Name { get; set; }
    }
}
