/*
 * Class lookup entry identified only by its Name.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IClass : IEntity, IEntity<IClass>
    {
        string Name { get; set; }
    }
}
