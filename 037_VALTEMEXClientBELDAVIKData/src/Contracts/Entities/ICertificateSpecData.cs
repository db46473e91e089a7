/*
 * Certificate specification data, pairing a certificate string with its content held as an
 * XmlDocument.
 */
using VALTEMEX.Core;
using System.Xml;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICertificateSpecData : IEntity, IEntity<ICertificateSpecData>
    {
        string Certificate { get; set; }
        XmlDocument Data { get; set; }
    }
}
