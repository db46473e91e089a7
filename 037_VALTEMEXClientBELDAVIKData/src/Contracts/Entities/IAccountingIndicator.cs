/*
 * Accounting indicator lookup entry holding a code and its description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAccountingIndicator : IEntity, IEntity<IAccountingIndicator>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
