/*
 * The reference data contract plus an IsAvailable flag, in the same shape as the assignments
 * client.
 */
namespace PRIRONOR.TD.Contracts.DsmReferenceData
{
    public interface IDsmReferenceDataServiceClient : IDsmReferenceDataService
    {
        bool IsAvailable { get; }
    }
}
