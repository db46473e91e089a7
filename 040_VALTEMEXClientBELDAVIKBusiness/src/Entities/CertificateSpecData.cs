/*
 * Pairs a certificate string with an XmlDocument of data. Both are auto-properties and never pass
 * through DataChangeCheck.
 */
using System.Xml;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class CertificateSpecData : DataChangedEntityBase<ICertificateSpecData>, ICertificateSpecData
    {
        #region ICertificateSpecData Members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Validation accepts every instance, including a null Data document.
            return new ValidationResult { IsValid = true };
        }

        public string Certificate { get; set; }

        public XmlDocument Data { get; set; }
        #endregion
    }
}
