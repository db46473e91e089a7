using System.Windows.Markup;
using DSMApplication.Service.V1.Models;
using System.Runtime.Serialization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Data contract for CertificateSpecData
    /// </summary>
    [DataContract]
    public class CertificateSpecData
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the certificate.
        /// </summary>
        /// <value>
        /// The certificate.
        /// </value>
        [DataMember]
        public string Certificate { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [DataMember]
        public string Data { get; set; }
    }
}
