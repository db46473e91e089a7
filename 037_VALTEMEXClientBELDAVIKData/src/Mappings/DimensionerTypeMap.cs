using FluentNHibernate.Mapping;

using System;

using VALTEMEX.Client.BELDAVIK.Data.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    ///     Holds the FluentNhibernate mapping entity to database table
    /// </summary>
    public class DimensionerTypeMap : ClassMap<DimensionerType>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public DimensionerTypeMap( )
        {
            // Type is stored under the column DimensionerTypeCode, not under the property name.
            Table( "DimensionerType" );
            // Id column carries the full name so foreign keys elsewhere can use the same name.
            Id( x => x.Id ).Column( "DimensionerTypeId" );
            Map( x => x.Type ).Column( "DimensionerTypeCode" );
        }

        #endregion
    }
}
