/*
 * Declares one query that returns the current version as an IVersion.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IVersionProcess
    {
        IVersion GetCurrentVersion();
    }
}
