/*
 * Three statuses numbered from 1; a default 0 matches none.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public enum Status
    {
        Current = 1,

        Pending = 2,

        Rejected = 3
    }
}
