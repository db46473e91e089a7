/*
 * Maps localized descriptions of dimensioner types to the DimensionerTypeLocalization table, one
 * row per type and language.
 */
using FluentNHibernate.Mapping;


using VALTEMEX.Client.BELDAVIK.Data.Entities;


#pragma warning disable 1591 // Disable missing XML comment warning

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    ///     Holds the FluentNhibernate mapping entity to database table
    /// </summary>
    public class DimensionerTypeLocalizationMap : ClassMap<DimensionerTypeLocalization>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public DimensionerTypeLocalizationMap( )
        {
            Table( "DimensionerTypeLocalization" );
            // The key is the pair of foreign keys, so a type has at most one description per
            // language. NHibernate expects composite-key entities to override Equals and
            // GetHashCode over both parts.
            CompositeId( )
                .KeyReference( x => x.DimensionerType, "DimensionerTypeId" )
                .KeyReference( x => x.Language, "LanguageId" );

            Map( x => x.Description );
        }

        #endregion
    }
}

#pragma warning restore 1591 // Enable missing XML comment warning
