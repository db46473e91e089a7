/*
 * Looks up service tools by exact name and records whether each is ready for a patch, plus a
 * message when it is not. Every method opens and disposes its own accessor. The two setters read
 * the matching tool, change its patch fields and save it within that same accessor.
 */
using System;
using System.Linq;
using System.Transactions;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ServiceToolService : IServiceToolService
    {
        private readonly IDataAccessComponent _dac;

        public ServiceToolService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public void SetServiceToolReady(string serviceToolName)
        {
            using (var da = _dac.Open())
            {
                // FirstOrDefault takes the first tool with this exact name, so if names repeat,
                // only that one is changed.
                var serviceTool = da.Query<ServiceTool>().Where(st => st.Name == serviceToolName).FirstOrDefault();

                if (serviceTool != null)
                {
                    serviceTool.PatchReady = true;
                    da.Save(serviceTool);
                }
                else
                {
                    // An unknown name throws, which tells the caller the tool was never registered
                    // instead of the readiness flag being dropped.
                    throw new Exception("Service Tool: " + serviceToolName + " not registered with DSM in order to set Patch Readiness");
                }   
            }
        }

        public void SetServiceToolNotReadyMessage(string serviceToolName, string message)
        {
            using (var da = _dac.Open())
            {
                var serviceTool = da.Query<ServiceTool>().Where(st => st.Name == serviceToolName).FirstOrDefault();

                if (serviceTool != null)
                {
                    // The ready flag is cleared and the message stored in the same save.
                    serviceTool.PatchReady = false;
                    serviceTool.PatchMessage = message;
                }

                da.Save(serviceTool);
            }
        }

        public IServiceTool GetServiceToolByName(string serviceToolName)
        {
            using (var da = _dac.Open())
            {
                // Returns null when no tool has this name.
                return da.Query<ServiceTool>().Where(st => st.Name == serviceToolName).FirstOrDefault();
            }
        }
    }
}
