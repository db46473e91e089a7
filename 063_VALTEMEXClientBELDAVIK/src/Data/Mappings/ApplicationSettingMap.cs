/*
 * Maps the ApplicationSetting entity with FluentNHibernate, keyed by the ApplicationSettingID
 * column. The remaining properties, including Key1, Key2 and Value, use default column names.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ApplicationSettingMap : ClassMap<
        ApplicationSetting>
    {
        public ApplicationSettingMap()
            : base()
        {
            // The table name is set explicitly, so it doesn't depend on any naming convention.
            Table("ApplicationSetting");

            Id(x => x.Id).Column("ApplicationSettingID");
            Map(x => x.ServerId);
            Map(x => x.IsTechnicianSpecific);
            Map(x => x.Application);
            Map(x => x.Key1);
            Map(x => x.Key2);
            Map(x => x.Value);
            Map(x => x.DataHasChanged);
        }
    }
}
