/*
 * Declares a month entity as a code and description pair.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IMonth : IEntity, IEntity<IMonth>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
