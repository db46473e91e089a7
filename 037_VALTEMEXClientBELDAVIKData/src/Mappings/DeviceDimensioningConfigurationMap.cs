/*
 * Maps the DeviceDimensioningConfiguration entity for FluentNHibernate. The mapping has a key,
 * four foreign-key references, several scalar columns, and four size components that are stored as
 * columns of the same row. No Table call is made, so the table name follows FluentNHibernate's
 * naming, which by default is the entity name.
 */
using FluentNHibernate.Mapping;

using System;

using VALTEMEX.Client.BELDAVIK.Data.Entities;


#pragma warning disable 1591 // Disable missing XML comment warning

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class DeviceDimensioningConfigurationMap : ClassMap<DeviceDimensioningConfiguration>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public DeviceDimensioningConfigurationMap( )
        {
            // The key property is stored in DeviceDimensioningConfigurationId rather than in a
            // column named Id.
            Id( x => x.Id ).Column( "DeviceDimensioningConfigurationId" );
            Map( x => x.ServerId );
            // Each References call is a many-to-one link whose foreign key is the named column of
            // this table.
            References( x => x.Device ).Column( "DeviceID" );
            References( x => x.ConveyorSpeedUnitOfMeasure ).Column( "ConveyorSpeedUnitOfMeasureId" );
            References( x => x.UnitOfMeasure ).Column( "UnitOfMeasureId" );
            References( x => x.Type ).Column( "DimensionerTypeId" );

            // A component gets no table of its own. Its Height, Width and Length go into the three
            // named columns, and those strings must match the schema spelling exactly as written.
            Component( x => x.Tolerance, a =>
            {
                a.Map( x => x.Height, "ToleranceHeigth" );
                a.Map( x => x.Width, "ToleranceWidth" );
                a.Map( x => x.Length, "ToleranceLength" );
            } );
            Component( x => x.MinObjectSize, a =>
            {
                a.Map( x => x.Height, "MinObjectHeigth" );
                a.Map( x => x.Width, "MinObjectWidth" );
                a.Map( x => x.Length, "MinObjectLength" );
            } );

            Component( x => x.MaxObjectSize, a =>
            {
                a.Map( x => x.Height, "MaxObjectHeigth" );
                a.Map( x => x.Width, "MaxObjectWidth" );
                a.Map( x => x.Length, "MaxObjectLength" );
            } );

            Component( x => x.Readability, a =>
            {
                a.Map( x => x.Height, "ReadabilityHeigth" );
                a.Map( x => x.Width, "ReadabilityWidth" );
                a.Map( x => x.Length, "ReadabilityLength" );
            } );

            // These Map calls name no column, so each column takes its property's name under the
            // default naming.
            Map( x => x.MaxConveyorSpeed );
            Map( x => x.DataHasChanged );
            Map( x => x.ApprovalNumber );
        }

        #endregion
    }
}

#pragma warning restore 1591 // Enable missing XML comment warning
