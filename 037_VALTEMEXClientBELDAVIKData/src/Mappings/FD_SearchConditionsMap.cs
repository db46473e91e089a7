/*
 * Persists file search criteria (division, file type, free-text phrase, model, SBU, service type,
 * ModifiedOnStart and ModifiedOnEnd dates, an upload flag) together with ResultsHit. With no Table
 * call, FluentNHibernate's default naming chooses the table name, and every column is named after
 * its property.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="FD_SearchConditions"/>
    /// </summary>
    public class FD_SearchConditionsMap : ClassMap<FD_SearchConditions>
    {
        public FD_SearchConditionsMap()
        {
            Id(x => x.Id).Column("SearchConditionId");
            Map(x => x.Division);
            Map(x => x.FileType);
            Map(x => x.FreeTextPhrase);
            Map(x => x.Model);
            Map(x => x.ModifiedOnEnd);
            Map(x => x.ModifiedOnStart);
            Map(x => x.ResultsHit);
            Map(x => x.SBU);
            Map(x => x.ServiceType);
            Map(x => x.UploadedToServer);

        }
    }
}
