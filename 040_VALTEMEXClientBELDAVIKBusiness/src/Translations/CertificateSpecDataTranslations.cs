/*
 * Converts certificate spec data between data and business forms by copying the id, Certificate
 * and Data; null maps to null in both directions.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class CertificateSpecDataTranslations
    {
        public static ICertificateSpecData ToBusinessEntity(this Data.Contracts.Entities.ICertificateSpecData entity)
        {
            if (entity == null)
                return null;

            return new CertificateSpecData()
            {
                EntityId = entity.EntityId.ToType<ICertificateSpecData>(),
                Certificate = entity.Certificate,
                Data = entity.Data
            };
        }

        public static Data.Contracts.Entities.ICertificateSpecData ToDataEntity(this ICertificateSpecData interfaceEntity)
        {
            // The interface is cast to the concrete CertificateSpecData with as, so any other
            // implementation of ICertificateSpecData, like null, produces a null result instead of
            // a data entity.
            CertificateSpecData entity = interfaceEntity as CertificateSpecData;
            if (entity == null) return null;
            Data.Contracts.Entities.ICertificateSpecData result = Container.Current.Resolve<Data.Contracts.Entities.ICertificateSpecData>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Certificate = entity.Certificate;
            result.Data = entity.Data;
            return result;
        }
    }
}
