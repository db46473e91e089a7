/*
 * Pairs a service provider id with a territory; ServiceEvent keeps a list of these in
 * ServiceProviders.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ServiceTerritoryData
    {
        [DataMember]
        public virtual string ServiceProviderId { get; set; }

        [DataMember]
        public virtual string ServiceTerritory { get; set; }
    }
}
