/*
 * Maps FD_SearchConditions to a table named by convention, keyed by SearchConditionId, with each
 * other property in a same-named column.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class FD_SearchConditionsMap : ClassMap<FD_SearchConditions>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FD_SearchConditionsMap()
        {
            Id(x => x.Id).Column("SearchConditionId");
            Map(x => x.Division);
            Map(x => x.FileType);
            Map(x => x.FreeTextPhrase);
            Map(x => x.Model);
            // ModifiedOnEnd and ModifiedOnStart map to two separate columns with the same names.
            Map(x => x.ModifiedOnEnd);
            Map(x => x.ModifiedOnStart);
            Map(x => x.ResultsHit);
            Map(x => x.SBU);
            Map(x => x.ServiceType);
            Map(x => x.UploadedToServer);
        }
    }
}
