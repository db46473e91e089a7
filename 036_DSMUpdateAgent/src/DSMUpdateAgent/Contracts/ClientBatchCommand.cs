/*
 * Wraps one string of batch commands for the client to run.
 */
namespace DSMUpdateAgent.Contracts
{
    public readonly record struct ClientBatchCommand(string commands);
}
