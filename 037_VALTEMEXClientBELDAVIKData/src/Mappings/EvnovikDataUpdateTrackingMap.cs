/*
 * Maps EvnovikDataUpdateTracking rows to the EVNOVIK_DataUpdateTracking table, holding a key plus
 * a data type, sequence number, customer location number and timestamp.
 */
using FluentNHibernate.Mapping;


using VALTEMEX.Client.BELDAVIK.Data.Entities;


#pragma warning disable 1591 // Disable missing XML comment warning

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    ///     Holds the FluentNhibernate mapping entity to database table
    /// </summary>
    public class EvnovikDataUpdateTrackingMap : ClassMap<EvnovikDataUpdateTracking>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public EvnovikDataUpdateTrackingMap( )
        {
            Table( "EVNOVIK_DataUpdateTracking" );

            Id( x => x.Id ).Column( "EVNOVIK_DataUpdateTrackingId" );
            // These Map calls give no column name, so each column is named after its property
            // under FluentNHibernate's default naming.
            Map( x => x.DataType );
            Map( x => x.SequenceNumber );
            Map( x => x.CustomerLocationNumber );
            Map( x => x.TimeStamp );
        }

        #endregion
    }
}

#pragma warning restore 1591 // Enable missing XML comment warning
