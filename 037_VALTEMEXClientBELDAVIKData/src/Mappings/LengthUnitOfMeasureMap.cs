using FluentNHibernate.Mapping;


using VALTEMEX.Client.BELDAVIK.Data.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    ///     Holds the FluentNhibernate mapping entity to database table
    /// </summary>
    public class LengthUnitOfMeasureMap : ClassMap<LengthUnitOfMeasure>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public LengthUnitOfMeasureMap( )
        {
            // No table is named, so the table name comes from convention; only the two columns are
            // renamed.
            Id( x => x.Id ).Column( "LengthUnitOfMeasureId" );
            // Name is stored as LengthUnitOfMeasureName.
            Map( x => x.Name ).Column( "LengthUnitOfMeasureName" );
        }

        #endregion
    }
}
