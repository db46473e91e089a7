/*
 * Maps the Assignment entity to the EVNOVIK_Assignment table for NHibernate: plain properties
 * become columns, large XML and text payloads are stored as unbounded strings, signatures as
 * binary blobs, and status and type load as many-to-one references to their own mapped entities.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AssignmentMap : ClassMap<Assignment>
    {
        public AssignmentMap()
        {
            Table("EVNOVIK_Assignment");
            // The entity's Id property is read from and written to the AssignmentID column, not a
            // column named Id.
            Id(x => x.Id).Column("AssignmentID");
            Map(x => x.CSAAssignmentIdentifier);
            Map(x => x.CSAServiceOrderIdentifier);
            // StringClob with nvarchar(max) keeps the XML payload from being held to a default
            // string column length.
            Map(x => x.AssignmentXml).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            Map(x => x.CSAXml).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            Map(x => x.EmailXml).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            // Only the AssignmentStatusID foreign key is stored; NHibernate resolves it to the
            // separately mapped AssignmentStatus entity.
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
            Map(x => x.WorkDescription);
            // Length(int.MaxValue) keeps the signature bytes from being held to a default binary
            // length.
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
