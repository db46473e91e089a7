/*
 * Maps the certification case, its flags and its equipment set to table CertificationCase.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CertificationCaseMap : ClassMap<CertificationCase>
    {
        public CertificationCaseMap()
        {
            Table("CertificationCase");
            Id(x => x.Id).Column("CertificationCaseId");
            Map(x => x.ServerId);
            Map(x => x.CaseNumber);
            Map(x => x.IsDeleted);
            Map(x => x.IsDefault);
            // A many-to-many link through join table CertificationCaseEquipment, keyed by
            // CertificationCaseId and EquipmentId; being lazy, the equipment loads on first access
            // and needs an open session then.
            HasManyToMany(x => x.Equipments).Table("CertificationCaseEquipment").ParentKeyColumn("CertificationCaseId").ChildKeyColumn("EquipmentId").LazyLoad();
            Map(x => x.DataHasChanged);
        }
    }
}
