using System;
using System.Collections.Generic;
using System.Net;
using DSMApplication.Service.V1;
using DSMApplication.Service.V1.Contract;
using DSMApplication.Service.V1.Counter;
using DSMApplication.Service.V1.DocumentRepo;
using Microsoft.Practices.ServiceLocation;
using PRIRONOR.TD.Contracts.Assignments;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.DirectConnectProxy;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.TD.Contracts.EventLog;
using PRIRONOR.TD.Contracts.Tokens;

namespace DSMApplication.Service.Utilities
{
    /// <summary>
    /// Where the services DSM hosts for its tools live, and the connection state the DSM processes
    /// share with them.
    /// </summary>
    public static class ServiceAccess
    {
        /// <summary>
        /// How a hosted service is bound: SOAP over plain HTTP, or REST/JSON.
        /// </summary>
        public enum BindingType
        {
            Basic,
            Web
        }

        /// <summary>
        /// A service DSM hosts: its implementation, the contract it is reached by, and the name and
        /// version its address is made of.
        /// </summary>
        public class ServiceItem
        {
            public ServiceItem(string name, int version, Type serviceType, Type serviceInterface, BindingType bindingType)
            {
                Name = name;
                Version = version;
                ServiceType = serviceType;
                ServiceInterface = serviceInterface;
                BindingType = bindingType;
            }

            public string Name { get; }

            public int Version { get; }

            public Type ServiceType { get; }

            public Type ServiceInterface { get; }

            public BindingType BindingType { get; }
        }

        /// <summary>
        /// The services DSM hosts when it starts. PsdFileService and PrintingService require ASP.NET
        /// compatibility, which a self-hosted ServiceHost refuses, so they are not among them.
        /// </summary>
        public static IEnumerable<ServiceItem> ServicesToStart { get; } = new List<ServiceItem>
        {
            new ServiceItem("arm", 1, typeof(ArmService), typeof(IArmService), BindingType.Basic),
            new ServiceItem("utilities", 1, typeof(UtilitiesService), typeof(IUtilitiesService), BindingType.Basic),
            new ServiceItem("message", 1, typeof(MessageService), typeof(IMessageService), BindingType.Basic),
            new ServiceItem("easygen", 1, typeof(EasyGenService), typeof(IEasyGenService), BindingType.Web),
            new ServiceItem("counter", 1, typeof(CounterService), typeof(ICounterService), BindingType.Basic),
            new ServiceItem("counterlogging", 1, typeof(CounterLoggingService), typeof(ICounterLoggingService), BindingType.Basic),
            new ServiceItem("eventlog", 1, typeof(V1.EventLog.Impl.EventLogService), typeof(IEventLogService), BindingType.Basic),
            new ServiceItem("device", 1, typeof(DeviceService), typeof(IDeviceService), BindingType.Basic),
            new ServiceItem("documentrepository", 1, typeof(DocumentRepositoryService), typeof(IServiceDocumentRepositoryService), BindingType.Basic),
            new ServiceItem("directconnectproxy", 1, typeof(DirectConnectProxyService), typeof(IDirectConnectProxyService), BindingType.Basic),
            new ServiceItem("validationtoken", 1, typeof(ValidationTokenService), typeof(IValidationTokenService), BindingType.Basic),
            new ServiceItem("assignments", 1, typeof(V1.Assignments.Impl.AssignmentsService), typeof(IAssignmentsService), BindingType.Basic),
        };

        /// <summary>
        /// Set while the DSM server cannot be reached.
        /// </summary>
        public static bool ConnectionLost { get; set; }

        /// <summary>
        /// Set while DSM is connected to the DSM server.
        /// </summary>
        public static bool Connected { get; set; }

        /// <summary>
        /// Set while a file transfer has found data to move.
        /// </summary>
        public static bool DataFound { get; set; }

        /// <summary>
        /// Set when a file transfer ran out of time.
        /// </summary>
        public static bool TimeoutExpired { get; set; }

        /// <summary>
        /// The web client the file transfers share.
        /// </summary>
        public static WebClient MyClient { get; } = new WebClient();

        /// <summary>
        /// The address of a hosted service: LocalDsmServiceUri, the service name and the version,
        /// e.g. "http://127.0.0.1:8733/dsm/" gives "http://127.0.0.1:8733/dsm/counter/v1".
        /// </summary>
        public static string GetServiceUri(string name, int version)
        {
            return string.Format("{0}{1}/v{2}", DSMUtilities.Utilities.ConfigurationData.LocalDsmServiceUri, name, version);
        }

        /// <summary>
        /// The ARM service as the container holds it.
        /// </summary>
        public static ICurrentArmService GetCurrentArmService()
        {
            return ServiceLocator.Current.GetInstance<ICurrentArmService>();
        }

        /// <summary>
        /// Whether the DSM server answers for the user.
        /// </summary>
        public static bool CheckConnectionStatus(string userName)
        {
            return GetCurrentArmService().CheckConnectionStatus(userName);
        }
    }
}
