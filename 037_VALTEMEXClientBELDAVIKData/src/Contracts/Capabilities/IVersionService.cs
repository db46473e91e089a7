/*
 * Contract exposing a single query that returns the current IVersion.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface IVersionService
    {
        IVersion GetCurrentVersion();
    }
}
