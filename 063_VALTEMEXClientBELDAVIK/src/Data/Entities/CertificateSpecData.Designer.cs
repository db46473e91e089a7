using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;
using System.Xml;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class CertificateSpecData : DataEntityBase<ICertificateSpecData>, ICertificateSpecData
    {
        #region Implementation of ICertificateSpecData

        public virtual string Certificate
        {
            get;
            set;
        }

        public virtual XmlDocument Data
        {
            get;
            set;
        }

        #endregion
    }
}
