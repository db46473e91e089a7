using System;
using System.Windows;
using DSMUtilities;
using DSMUtilities.ServiceTool;
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication
{
    /// <summary>
    /// Starts a service tool from the MyWork tab on a document of the service document queue, and hands the
    /// tool's exit to the caller on the UI thread.
    /// </summary>
    public static class ServiceToolWPFHelper
    {
        /// <summary>
        /// Resumes the queued document in its tool (device, document type, queue id, service order, provider,
        /// assignment); <paramref name="callback"/> runs on the dispatcher when the tool exits. False when the
        /// tool could not be started.
        /// </summary>
        public static bool StartServiceTool(IServiceTool serviceTool, IServiceDocumentQueue serviceDocumentQueue, EventHandler callback)
        {
            var tool = serviceTool.Name.GetValueFromNameOrDescription<ServiceTools>();
            var dispatcher = Application.Current?.Dispatcher;
            EventHandler onExit = callback == null
                ? null
                : (sender, args) =>
                {
                    if (dispatcher != null) dispatcher.BeginInvoke(callback, sender, args);
                    else callback(sender, args);
                };

            return ServiceToolUtilities.StartServiceTool(tool,
                serviceDocumentQueue.PrimaryDevice?.EntityId?.Id ?? 0,
                ServiceToolUtilities.ServiceToolLaunchActions.Resume,
                serviceDocumentQueue.ServiceDocumentType?.SystemName,
                serviceDocumentQueue.EntityId?.Id ?? 0,
                serviceDocumentQueue.ServiceOrder,
                serviceDocumentQueue.ServiceProviderNumber,
                null,
                serviceDocumentQueue.AssignmentId,
                onExit);
        }
    }
}
