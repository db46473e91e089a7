/*
 * Maps the Version entity, keyed by VersionID, with its Name property stored in a column named
 * Version.
 */
using System;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class VersionMap : ClassMap<Entities.Version>
    {
        public VersionMap()
        {
            Id(x => x.Id).Column("VersionID");
            Map(x => x.Name).Column("Version");
        }
    }
}
