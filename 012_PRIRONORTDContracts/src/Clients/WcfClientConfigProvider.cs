/*
 * Supplies the binding that every factory falls back to: a new BasicHttpBinding on each call, so
 * callers can change one without affecting others.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace PRIRONOR.TD.Contracts.Clients
{
    public class WcfClientConfigProvider : IWcfClientConfigProvider
    {
        public Binding GetDefaultBinding()
        {
            // ReceiveTimeout is one second (0 h, 0 min, 1 s). The message size, buffer and reader
            // quota limits are all int.MaxValue, which is 2,147,483,647.
            return new BasicHttpBinding
            {
                ReceiveTimeout = new TimeSpan(0, 0, 1),
                MaxBufferPoolSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = new XmlDictionaryReaderQuotas
                {
                    MaxStringContentLength = int.MaxValue,
                    MaxDepth = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue
                }
            };
        }
    }
}
