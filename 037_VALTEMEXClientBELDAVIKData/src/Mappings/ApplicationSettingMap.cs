/*
 * Maps ApplicationSetting to the ApplicationSetting table: a Value addressed by Application, Key1
 * and Key2, with server, technician flag, change flag and UTC update-time columns.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using Entities;

    public class ApplicationSettingMap : FluentNHibernate.Mapping.ClassMap<ApplicationSetting>
    {
        public ApplicationSettingMap()
        {
            this.Table("ApplicationSetting");
            this.Id(x => x.Id).Column("ApplicationSettingID");
            this.Map(x => x.ServerId);
            this.Map(x => x.IsTechnicianSpecific);
            this.Map(x => x.Application);
            // Key1 and Key2 map to same-named columns, so renaming either property changes the
            // column expected.
            this.Map(x => x.Key1);
            this.Map(x => x.Key2);
            this.Map(x => x.Value);
            this.Map(x => x.DataHasChanged);
            this.Map(x => x.LastUpdateTimeUtc);
        }
    }
}
