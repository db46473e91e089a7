/*
 * Pairs a certificate string with an XmlDocument of specification data. Both are plain
 * auto-properties that never call DataChangeCheck, even though the class derives from
 * DataChangedEntityBase, and Validate always succeeds.
 */
using System.Xml;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class CertificateSpecData : DataChangedEntityBase<ICertificateSpecData>, ICertificateSpecData
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        public string Certificate { get; set; }

        public XmlDocument Data { get; set; }
    }
}
