/*
 * Environmental factor lookup entry identified only by its Code.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEnvironmentalFactor : IEntity, IEntity<IEnvironmentalFactor>
    {
        string Code { get; set; }
    }
}
