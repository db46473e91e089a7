/*
 * Keeps per-provider transfer sequence numbers: the static methods read stored tracking records
 * through a data-update-tracking proxy, and the instance side is an in-memory table keyed by a
 * (service tool, service provider) pair. GetTransferSequenceNumbersByType merges stored records
 * with the currently assigned providers and gives each provider not yet listed a start value of 0.
 * Instance calls share only the table: AddSequenceNumber overwrites, and lookups for absent keys
 * fall back to 0 or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DSMSync.Processes;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Service.Proxy;

using ServiceProvider = DSMUtilities.Utilities.ServiceProvider;

namespace DSMSync.Processes.File
{
    public class FileSequenceNumbers
    {
        /// <summary>
        /// Maps a KeyValuePair of (serviceTool, serviceProvider) to a boxed int. Pair equality
        /// compares both strings ordinally and case-sensitively, so "Tool"/"P1" and "tool"/"P1" are
        /// separate entries.
        /// </summary>
        private readonly Hashtable _sequenceNumbers;

        public static List<SequenceNumberData> GetTransferSequenceNumbersByType(string type, ServiceTools serviceTool,
            List<ServiceProvider> assignedServiceProviders, bool startFromScratch)
        {
            var processProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            List<SequenceNumberData> sequenceNumbers;
            // When startFromScratch is true no stored records are read, so every assigned provider
            // ends up with sequence 0 below.
            if (!startFromScratch)
            {
                // Null provider ids, territories and tools become empty strings, so the
                // case-insensitive match below compares against "" rather than null.
                sequenceNumbers = processProxy
                    .Call(x => x.GetByTypeAndServiceTool(type, serviceTool.GetDescription()))
                    .Select(x => new SequenceNumberData
                    {
                        SequenceNumber = x.SequenceNumber,
                        ServiceProviderId = x.ServiceProviderId ?? "",
                        ServiceTerritory = x.Territory == null ? "" : x.Territory.ServiceTerritory,
                        ServiceTool = x.ServiceTool == null ? "" : x.ServiceTool.Name
                    }).ToList();
            }
            else
            {
                sequenceNumbers = new List<SequenceNumberData>();
            }

            //New service providers can be added, in this case assume they need info from seq 0
            foreach (var serviceProvider in assignedServiceProviders)
            {
                var serviceProviderExists = false;
                // The match is case-insensitive and keeps scanning after a hit. For example,
                // stored "SP1" at 17 with assigned "sp1" and "SP2" gives two entries: SP1 at 17
                // and SP2 at 0.
                if (sequenceNumbers.Count > 0)
                    foreach (var sequenceNumber in sequenceNumbers)
                    {
                        if (string.Equals(serviceProvider.ServiceProviderId, sequenceNumber.ServiceProviderId,
                            StringComparison.InvariantCultureIgnoreCase))
                            serviceProviderExists = true;
                    }

                if (!serviceProviderExists)
                {
                    var sn = new SequenceNumberData();
                    sn.SequenceNumber = 0;
                    sn.ServiceProviderId = serviceProvider.ServiceProviderId;
                    sn.ServiceTool = serviceTool.GetDescription();
                    sn.ServiceTerritory = serviceProvider.ServiceTerritory;

                    sequenceNumbers.Add(sn);
                }
            }

            return sequenceNumbers;
        }

        internal static int GetTypeSequenceNumberFromConfig(string type, ServiceTools serviceTool,
            string serviceProviderID)
        {
            var sn = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                .Call(x => x.GetByTypeAndServiceTool(type, serviceTool.GetDescription()))
                .FirstOrDefault(x => x.ServiceProviderId == serviceProviderID);

            // The provider match here is an exact, case-sensitive ==, unlike the merge above; no
            // matching record yields 0.
            return sn?.SequenceNumber ?? 0;
        }

        public FileSequenceNumbers()
        {
            _sequenceNumbers = new Hashtable();
        }

        public int Count
        {
            get { return _sequenceNumbers.Count; }
        }

        public void AddSequenceNumber(int sequenceNumber, string serviceTool, string serviceProvider)
        {
            var key = new KeyValuePair<string, string>(serviceTool, serviceProvider);

            // Re-adding a key replaces its value instead of throwing, as Hashtable.Add would on a
            // duplicate.
            if (_sequenceNumbers.Contains(key))
            {
                _sequenceNumbers[key] = sequenceNumber;
            }
            else
            {
                _sequenceNumbers.Add(key, sequenceNumber);
            }
        }


        public int GetSequenceNumber(string serviceTool, string serviceProvider)
        {
            var key = new KeyValuePair<string, string>(serviceTool, serviceProvider);
            // A missing key gives null from the Hashtable, which Convert.ToInt32 turns into 0, so
            // an unknown pair reads as sequence 0.
            return Convert.ToInt32(_sequenceNumbers[key]);
        }

        public List<KeyValuePair<string, string>> GetServiceTools()
        {
            List<KeyValuePair<string, string>> keyValuePairs = null;
            // An empty table returns null, not an empty list, so callers must check for null
            // before iterating. Key order follows the Hashtable, not insertion order.
            if (_sequenceNumbers.Count > 0)
            {
                keyValuePairs = new List<KeyValuePair<string, string>>();
                foreach (KeyValuePair<string, string> sequenceNumber in _sequenceNumbers.Keys)
                {
                    keyValuePairs.Add(sequenceNumber);
                }
            }

            return keyValuePairs;
        }

        public bool ServiceToolExists(string serviceTool, string serviceProvider)
        {
            var key = new KeyValuePair<string, string>(serviceTool, serviceProvider);
            return _sequenceNumbers.Contains(key);
        }
    }
}
