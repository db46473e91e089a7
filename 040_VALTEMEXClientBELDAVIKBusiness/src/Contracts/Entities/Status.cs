/*
 * Status is numbered from 1, so a default Status value of 0 has no name.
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
