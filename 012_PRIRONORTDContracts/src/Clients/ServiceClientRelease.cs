using System;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Clients
{
    /// <summary>
    /// Releases a client for the service client factories: a faulted channel is aborted, because
    /// closing it throws; any other IDisposable client is disposed. Null is ignored.
    /// </summary>
    internal static class ServiceClientRelease
    {
        public static void Release(object client)
        {
            if (client is ICommunicationObject channel && channel.State == CommunicationState.Faulted)
            {
                channel.Abort();
                return;
            }
            (client as IDisposable)?.Dispose();
        }
    }
}
