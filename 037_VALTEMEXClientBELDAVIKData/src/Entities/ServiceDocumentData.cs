/*
 * Each row links one Key and one Value to a service document type. Nothing here prevents the same
 * key from appearing twice for one type.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceDocumentData : DataEntityBase<IServiceDocumentData>, IServiceDocumentData
    {
        #region Constructors

        public ServiceDocumentData()
        {
        }

        #endregion

        #region Properties

        public virtual IServiceDocumentType ServiceDocumentType { get; set; }

        public virtual string Key { get; set; }

        public virtual string Value { get; set; }

        #endregion
    }
}
