/*
 * Links a provider number to a territory with a sequence number. Unlike most contracts here, its
 * properties are not virtual.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceTerritoryProviderContract
    {
        [DataMember]
        public string ProviderNumber { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }

        [DataMember]
        public string Territory { get; set; }
    }
}
