/*
 * Persisted entity that pairs a certificate string with an XML document of specification data.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System.Xml;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;


    public class CertificateSpecData : DataEntityBase<ICertificateSpecData>, ICertificateSpecData
    {
        public virtual string Certificate { get; set; }

        /// <summary>
        /// The data is stored as a parsed XmlDocument, so callers work with DOM nodes rather than
        /// raw text.
        /// </summary>
        public virtual XmlDocument Data { get; set; }
    }
}
