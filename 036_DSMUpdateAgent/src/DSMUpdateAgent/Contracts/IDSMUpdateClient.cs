/*
 * Declares the client call that runs a batch command and returns an integer result.
 */
using System.Threading.Tasks;


namespace DSMUpdateAgent.Contracts
{
    public interface IDSMUpdateClient
    {
        
        Task<int> ExecuteBatchStatementsAsync(ClientBatchCommand batchCommand);
    }
}
