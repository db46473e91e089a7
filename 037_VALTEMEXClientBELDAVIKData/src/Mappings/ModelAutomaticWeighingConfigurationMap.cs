/*
 * Maps a model's automatic weighing configuration. It holds foreign keys to the model, the
 * weighing type and class, and separate unit-of-measure rows for mass, speed length, speed time
 * and length. It also holds lane and belt values, a changed flag, a name and a JSON text column
 * for child configurations.
 */
using FluentNHibernate.Mapping;


using VALTEMEX.Client.BELDAVIK.Data.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    ///     Holds the FluentNhibernate mapping entity to database table
    /// </summary>
    public class ModelAutomaticWeighingConfigurationMap : ClassMap<ModelAutomaticWeighingConfiguration>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public ModelAutomaticWeighingConfigurationMap( )
        {
            Id( x => x.Id ).Column( "ModelAutomaticWeighingConfigurationId" );
            References( x => x.Model ).Column( "ModelId" );
            References( x => x.AutomaticWeighingType ).Column( "AutomaticWeighingTypeId" );
            References( x => x.Class ).Column( "AutomaticWeighingClassId" );
            References( x => x.Mass ).Column( "MassUnitOfMeasureId" );
            // Speed units are split into a length unit and a time unit, each with its own foreign
            // key column.
            References( x => x.SpeedLength ).Column( "SpeedLengthUnitOfMeasureId" );
            References( x => x.SpeedTime ).Column( "SpeedTimeUnitOfMeasureId" );
            References( x => x.Length ).Column( "LengthUnitOfMeasureId" );
            Map( x => x.NumberOfLanes );
            Map( x => x.ServerId );
            Map( x => x.WeighingConveyorsPerLanes );
            Map( x => x.LaneWidth );
            Map( x => x.MaxBeltSpeed );
            Map( x => x.IsBidirectional );
            Map( x => x.DataHasChanged );
            Map( x => x.Name ).Column( "ConfigurationName" );
            // StringClob with nvarchar(max) stores the JSON as unbounded text instead of a
            // length-limited string column. The SQL type only affects generated schema.
            Map( x => x.ChildConfigurationsJson ).CustomType( "StringClob" ).CustomSqlType( "nvarchar(max)" );
        }

        #endregion
    }
}
