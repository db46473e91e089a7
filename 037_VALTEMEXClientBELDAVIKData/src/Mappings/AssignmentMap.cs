/*
 * Persists the central assignment record to EVNOVIK_Assignment: external identifiers, several
 * large XML and text payloads, customer name and address fields, binary signatures, flags and
 * dates. Status and type are loaded as related entities through foreign keys. Every plain Map call
 * without a Column gets a column named after its property, so renaming a property also renames the
 * column it expects.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="Assignment"/>
    /// </summary>
    public class AssignmentMap : ClassMap<Assignment>
    {
        /// <summary>
        /// Maps assignments to EVNOVIK_Assignment, keyed by AssignmentID; the large XML and text
        /// columns are nvarchar(max) and the signatures are binary blobs.
        /// </summary>
        public AssignmentMap()
        {
            Table("EVNOVIK_Assignment");

            Id(x => x.Id).Column("AssignmentID");

            Map(x => x.CSAAssignmentIdentifier);
            Map(x => x.CSAServiceOrderIdentifier);
            // StringClob lets NHibernate read and write these strings with no length cap, and
            // nvarchar(max) sets the column type used when schema is generated from this mapping.
            Map(x => x.AssignmentXml).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            Map(x => x.CSAXml).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            Map(x => x.EmailXml).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            // Status and type come back as AssignmentStatus and AssignmentType entities read
            // through the AssignmentStatusID and AssignmentTypeID columns, not as bare ids.
            References(x => x.AssignmentStatus).Column("AssignmentStatusID");
            References(x => x.AssignmentType).Column("AssignmentTypeID");
            
            Map(x => x.ETA);
            Map(x => x.Duration);
            Map(x => x.CustomerName);
            Map(x => x.CustomerAddress);
            Map(x => x.CustomerCity);
            Map(x => x.CustomerStateProvince);
            Map(x => x.CustomerPostalCode);
            Map(x => x.CustomerCountry);
            Map(x => x.CustomerLocationNumber);
            Map(x => x.WorkDescription).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            // BinaryBlob with Length(int.MaxValue) stops NHibernate from applying a default size
            // limit, so a whole signature fits in one column.
            Map(x => x.CustomerSignature).CustomType("BinaryBlob").Length(int.MaxValue);
            Map(x => x.TechnicianSignature).CustomType("BinaryBlob").Length(int.MaxValue);
            Map(x => x.CreatedLocally);
            Map(x => x.IsInFinalStatus);
            Map(x => x.CoverPageXml).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            Map(x => x.LastUpdateDate);
            Map(x => x.CsaDate);
            Map(x => x.CSAIObjects).CustomType("StringClob").CustomSqlType("nvarchar(max)"); 
            Map(x => x.AssignmentIObjects).CustomType("StringClob").CustomSqlType("nvarchar(max)");
        }
    }
}
