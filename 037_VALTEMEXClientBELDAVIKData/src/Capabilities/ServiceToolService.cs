/*
 * Sets and reads the patch readiness of service tools, found by name, each call opening and
 * disposing its own session from the shared data access component. Marking a tool ready throws
 * when no tool has that name, while marking it not ready does nothing in that case.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ServiceToolService : IServiceToolService
    {
        /// <summary>
        /// Represents a data access component.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public ServiceToolService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public void SetServiceToolReady(string serviceToolName)
        {
            using (var session = _dac.Open())
            {
                        // FirstOrDefault gives null when no tool has the name; if several share
                        // it, only the first match is changed.
                        var serviceTool = session.Query<ServiceTool>().Where(st => st.Name == serviceToolName)
                            .FirstOrDefault();
                        if (serviceTool != null)
                        {
                            serviceTool.PatchReady = true;
                            session.Save<ServiceTool>(serviceTool);
                        }
                        else
                        {
                            throw new System.Exception("Service Tool: " + serviceToolName + " not registered with DSM in order to set Patch Readiness");
                        }
            }
        }

        public void SetServiceToolNotReadyMessage(string serviceToolName, string message)
        {
            using (var session = _dac.Open())
            {
                var serviceTool = session.Query<ServiceTool>().Where(st => st.Name == serviceToolName)
                    .FirstOrDefault();
                if (serviceTool != null)
                {
                    // The flag and the message are saved together, so a not-ready tool carries the
                    // reason it was given.
                    serviceTool.PatchReady = false;
                    serviceTool.PatchMessage = message;
                    session.Save<ServiceTool>(serviceTool);
                }
            }
        }

        public IServiceTool GetServiceToolByName(string serviceToolName)
        {
            using (var session = _dac.Open())
            {
                // Returns null for a name with no registered tool, so callers must check before
                // use.
                return session.Query<ServiceTool>().Where(st => st.Name == serviceToolName)
                    .FirstOrDefault();
            }
        }
    }
}
