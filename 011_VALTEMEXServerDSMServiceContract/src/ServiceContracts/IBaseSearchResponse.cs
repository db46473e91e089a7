/*
 * Gives search responses a settable count of total records.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    public interface IBaseSearchResponse
    {
        int TotalRecordsCount { get; set; }
    }
}
