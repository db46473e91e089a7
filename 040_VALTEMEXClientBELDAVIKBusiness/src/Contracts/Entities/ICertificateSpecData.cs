/*
 * Declares certificate specification data: a certificate string paired with its data, which is
 * held as a parsed XmlDocument rather than as text.
 */
using System.Xml;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the CertificateSpecData entity.
    /// </summary>
    public interface ICertificateSpecData : IEntity<ICertificateSpecData>, IValidate
    {
        string Certificate { get; set; }
        XmlDocument Data { get; set; }
    }
}
