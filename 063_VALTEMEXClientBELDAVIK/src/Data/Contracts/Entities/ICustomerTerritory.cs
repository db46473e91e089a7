/*
 * Links one customer to one territory as a join entity of its own.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICustomerTerritory : IEntity<ICustomerTerritory>
    {
        ITerritory Territory { get; set; }
        ICustomer Customer { get; set; }
    }
}
