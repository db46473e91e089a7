/*
 * Maps the entity Version to columns VersionID and Version. It is written fully qualified because
 * the System using directive also brings in System.Version.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class VersionMap : ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.Version>
    {
        public VersionMap()
        {
            Id(x => x.Id).Column("VersionID");
            Map(x => x.Name).Column("Version");
        }
    }
}
