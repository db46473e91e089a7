using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace PRIRONOR.TD.Contracts.Clients
{
    /// <summary>
    /// The WcfClientConfigProvider builds the default WCF client models
    /// </summary>
    public class WcfClientConfigProvider : IWcfClientConfigProvider
    {

        #region Constructor / Destructor
            #region Constructor
        /// <summary>
        /// Initializes the configuration provider
        /// </summary>
        public WcfClientConfigProvider()
        {
        }
            #endregion 
        #endregion

        #region Methods
            #region Binding
        /// <summary>
        /// Gets the default binding for all the new WCF service client creators
        /// </summary>
        /// <returns>Retuns a basicHttpBinding with short inactivity timeout and big buffer</returns>
        public Binding GetDefaultBinding()
        {
            // A new binding is built on every call, so callers can change it without affecting
            // other clients. Under buffered transfer, WCF requires MaxBufferSize to equal
            // MaxReceivedMessageSize, so change both together.
            var binding = new BasicHttpBinding
            {
                ReceiveTimeout = new TimeSpan(0, 0, 1),
                MaxBufferPoolSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = new XmlDictionaryReaderQuotas()
                {
                    MaxStringContentLength = int.MaxValue,
                    MaxDepth = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue
                }
            };
            // Returned as the base Binding type, so callers do not depend on BasicHttpBinding.
            return binding;
        }
            #endregion
        #endregion
    }
}
