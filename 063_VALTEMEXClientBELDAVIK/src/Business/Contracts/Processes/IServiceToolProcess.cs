/*
 * Declares how service tools are looked up by name and marked ready, or marked not ready together
 * with a message string.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface IServiceToolProcess
    {
        void SetServiceToolReady(string serviceToolName);

        void SetServiceToolNotReadyMessage(string serviceToolName, string message);

        IServiceTool GetServiceToolByName(string serviceToolName);
    }
}
