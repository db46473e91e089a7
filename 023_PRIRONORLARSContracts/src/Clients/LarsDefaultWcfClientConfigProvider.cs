/*
 * Supplies the default WCF client binding. It uses named pipes, so it reaches only services on the
 * same machine. Size and reader quotas are raised to int.MaxValue, and messages are streamed
 * rather than buffered.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace PRIRONOR.LARS.Contracts.Clients
{
    public class LarsDefaultWcfClientConfigProvider : ILarsWcfClientConfigProvider
    {
        public Binding GetDefaultBinding()
        {
            // A new binding is built on each call, so a caller that changes the returned object
            // does not affect the binding the next caller gets.
            return new NetNamedPipeBinding()
            {
                ReceiveTimeout = new TimeSpan(0, 0, 1),
                MaxBufferPoolSize = 2147483647,
                MaxBufferSize = 2147483647,
                MaxReceivedMessageSize = 2147483647,
                ReaderQuotas = new XmlDictionaryReaderQuotas
                {
                    MaxStringContentLength = int.MaxValue,
                    MaxDepth = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue,
                },
                Security = new NetNamedPipeSecurity()
                {
                    Mode = NetNamedPipeSecurityMode.None
                },
                TransferMode = TransferMode.Streamed
            };
        }
    }
}
