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
            Map(x => x.DataHasChanged);
            
            // SaveUpdate saves Equipment rows with the case, while links dropped from Equipments
            // are removed from the join table only; LazyLoad defers loading the join table until
            // the collection is first read.
            HasManyToMany<Equipment>(x => x.Equipments)
                .Table("CertificationCaseEquipment")
                .ParentKeyColumn("CertificationCaseId")
                .ChildKeyColumn("EquipmentId")
                .Cascade.SaveUpdate()
                .LazyLoad();
        }
    }
}
