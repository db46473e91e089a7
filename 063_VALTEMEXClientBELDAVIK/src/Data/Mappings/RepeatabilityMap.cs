/*
 * Maps the Repeatability entity to its table with Fluent NHibernate. The mapping sets an explicit
 * key column and a foreign key to the weighing configuration. Every other property maps one-to-one
 * to a column of the same name, so renaming a property here also renames the column NHibernate
 * expects.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class RepeatabilityMap : ClassMap<Repeatability>
    {
        public RepeatabilityMap()
        {
            // The primary key column name is set explicitly because it differs from the property
            // name.
            Id(x => x.Id).Column("RepeatabilityID");
            // Many-to-one link, so several repeatability rows can point to one weighing
            // configuration.
            References(x => x.Configuration).Column("ModelWeighingConfigurationID");
            // With no Column call, Fluent NHibernate uses the property name as the column name.
            Map(x => x.ReferenceWeight);
            Map(x => x.Tolerance);
            Map(x => x.Points);
            Map(x => x.RepRefWtValueFineRange);
            Map(x => x.RepTolWtValuePlusFineRange);
            Map(x => x.RepTolWtValueMinusFineRange);
            Map(x => x.RepAutoRefWtValue);
            Map(x => x.RepAutoTolWtValuePlus);
            Map(x => x.RepAutoTolWtValueMinus);
            Map(x => x.RepAutoPoints);
            Map(x => x.RepAutoMethodChapter);
            Map(x => x.RepAutoMethodVersion);
            Map(x => x.RepAutoRefWtValueFineRange);
            Map(x => x.RepAutoTolWtValuePlusFineRange);
            Map(x => x.RepAutoTolWtValueMinusFineRange);
            Map(x => x.RepAutoPointsFineRange);
            Map(x => x.RepAutoMethodChapterFineRange);
            Map(x => x.RepAutoMethodVersionFineRange);
            Map(x => x.Rep5ABARefWtValue);
            Map(x => x.Rep5ABATolWtValuePlus);
            Map(x => x.Rep5ABAMethodChapter);
            Map(x => x.Rep5ABAMethodVersion);
            Map(x => x.RepMethode);
            Map(x => x.McStabilisationTimeValue);
        }
    }
}
