/*
 * Maps certificate spec rows to table CertificateSpecData, keyed by CertificateSpecDataId.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CertificateSpecDataMap : ClassMap<CertificateSpecData>
    {
        public CertificateSpecDataMap()
        {
            Table("CertificateSpecData");
            Id(x => x.Id).Column("CertificateSpecDataId");
            // Certificate uses Map rather than References, so it is a plain column value.
            Map(x => x.Certificate);
            Map(x => x.Data);
        }
    }
}
