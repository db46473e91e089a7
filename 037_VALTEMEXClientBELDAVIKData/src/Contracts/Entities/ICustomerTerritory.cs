/*
 * Link entity assigning one customer to one territory in each record.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICustomerTerritory : IEntity, IEntity<ICustomerTerritory>
    {
        ITerritory Territory { get; set; }
        ICustomer Customer { get; set; }
    }
}
