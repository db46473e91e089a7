/*
 * Maps CertificateSpecData to its table, keyed by CertificateSpecDataId, with Certificate and Data
 * stored as plain columns named after the properties.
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
            Map(x => x.Certificate);
            Map(x => x.Data);
        }
    }
}
