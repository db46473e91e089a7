/*
 * Maps a model's barcode configuration to the ModelBarcodeConfiguration table, with links to its
 * model and barcode instrument type, plus a configuration name and a changed flag.
 */
using FluentNHibernate.Mapping;


using VALTEMEX.Client.BELDAVIK.Data.Entities;


#pragma warning disable 1591 // Disable missing XML comment warning

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    ///     Holds the FluentNhibernate mapping entity to database table
    /// </summary>
    public class ModelBarcodeConfigurationMap : ClassMap<ModelBarcodeConfiguration>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public ModelBarcodeConfigurationMap( )
        {
            Table( "ModelBarcodeConfiguration" );
            Id( x => x.Id ).Column( "ModelBarcodeConfigurationID" );
            References( x => x.Model ).Column( "ModelID" );
            // The Name property is stored in ConfigurationName, the same column name the automatic
            // weighing map uses.
            Map( x => x.Name ).Column( "ConfigurationName" );
            Map( x => x.DataHasChanged );
            // The instrument type is a many-to-one link stored in the BarcodeInstrumentTypeID
            // foreign key column.
            References( x => x.BarcodeInstrumentType ).Column("BarcodeInstrumentTypeID");
        }

        #endregion
    }
}

#pragma warning restore 1591 // Enable missing XML comment warning
