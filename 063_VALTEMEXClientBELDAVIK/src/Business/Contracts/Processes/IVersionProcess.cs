/*
 * Declares a single query that returns the current version as an IVersion.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public interface IVersionProcess
    {
        IVersion GetCurrentVersion();
    }
}
