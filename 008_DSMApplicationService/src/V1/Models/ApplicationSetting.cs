using System.Runtime.Serialization;
using System.Security.Principal;
using DSMApplication.Service.V1.Models;
using VALTEMEX.Client.BELDAVIK.Business;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Service.V1.Models
{
    using global::DSMUtilities;

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Client.BELDAVIK.Business.Processes;
    using VALTEMEX.Service.Proxy;

    /// <summary>
    /// Data contract for one setting. Application, Key1 and Key2 name it, and Value carries it as a
    /// string.
    /// </summary>
    [DataContract]
    public class ApplicationSetting
    {
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Nullable, so a setting can travel without a server id.
        /// </summary>
        [DataMember]
        public long? ServerId { get; set; }

        /// <summary>
        /// Flag carried with the setting. This class applies no rule to it.
        /// </summary>
        [DataMember]
        public bool IsTechnicianSpecific { get; set; }

        /// <summary>
        /// string for Application
        /// </summary>
        [DataMember]
        public string Application { get; set; }

        /// <summary>
        /// string for Key 1
        /// </summary>
        [DataMember]
        public string Key1 { get; set; }

        /// <summary>
        /// string for Key 2
        /// </summary>
        [DataMember]
        public string Key2 { get; set; }

        /// <summary>
        /// string for Value
        /// </summary>
        [DataMember]
        public string Value { get; set; }
       

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationSetting"/> class.
        /// </summary>
        public ApplicationSetting()
        {
        }

    }
}
