using VALTEMEX.Core;
using System.Xml;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an ICertificateSpecData object implements.
    /// </summary>
    public interface ICertificateSpecData : IEntity<ICertificateSpecData>
    {
        /// <summary>
        /// The certificate number.
        /// </summary>
        string Certificate { get; set; }

        /// <summary>
        /// Gets or sets the Certificate Specification Data
        /// </summary>
        XmlDocument Data { get; set; }
    }
}
