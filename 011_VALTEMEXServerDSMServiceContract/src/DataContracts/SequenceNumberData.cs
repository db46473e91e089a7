/*
 * Pairs a sequence number with the service provider, territory and tool it applies to, all sent as
 * plain strings.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class SequenceNumberData
    {
        [DataMember]
        public virtual int SequenceNumber { get; set; }

        /// <summary>
        /// The provider is named by a string id, not by a ServiceProvider object.
        /// </summary>
        [DataMember]
        public virtual string ServiceProviderId { get; set; }

        [DataMember]
        public virtual string ServiceTerritory { get; set; }

        [DataMember]
        public virtual string ServiceTool { get; set; }
    }
}
