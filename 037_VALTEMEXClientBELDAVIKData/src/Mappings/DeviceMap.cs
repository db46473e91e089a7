/*
 * Maps the Device entity to its table with Fluent NHibernate. DeviceID is the key, and most
 * columns are named after their properties. Many-to-one links run through foreign key columns to
 * customer, proposed customer, model, manufacturer, service hierarchy and sales org, and the
 * environmental factors come in as a one-to-many collection keyed by DeviceID.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class DeviceMap : ClassMap<Entities.Device>
    {
        public DeviceMap()
        {
            Id(x => x.Id).Column("DeviceID");
            Map(x => x.ServerId);
            Map(x => x.SerialNumber);
            
            References<Entities.Customer>(x => x.Customer).Column("CustomerID");

            References<Entities.Model>(x => x.Model).Column("ModelID");


            Map(x => x.AlternateModelName);
            Map(x => x.AssetNumber);
            // LocationNotes is stored in the Location column, so raw SQL must use Location while
            // mapped queries use the property name.
            Map(x => x.LocationNotes).Column("Location");
            Map(x => x.DataHasChanged);

            Map(x => x.MTReferenceProduct);
            Map(x => x.Building);
            Map(x => x.Floor);
            Map(x => x.Room);

            Map(x => x.SystemName).Column("SystemName");
            Map(x => x.SystemId);
            Map(x => x.SoftwareVersion);
            Map(x => x.SystemRegistrationNumber);
            Map(x => x.LegalForTrade);
            Map(x => x.PurchaseDate);
            Map(x => x.InstallDate);
            Map(x => x.WarrantyStartDate);
            Map(x => x.WarrantyEndDate);
            Map(x => x.OutOfServiceDate);
            Map(x => x.LastMaintenanceDate);
            Map(x => x.LastMaintenanceTechnician);
            Map(x => x.iBaseNote1);
            Map(x => x.iBaseNote2);
            Map(x => x.iBaseNote3);
            Map(x => x.TerminalSerialNumber);
            Map(x => x.TerminalType);
            Map(x => x.PrinterSerialNumber);
            Map(x => x.ProductId);
            Map(x => x.TechnicianMemoField);
            Map(x => x.InternalIdentificationNumber);
            Map(x => x.StarESoftwareVersion);
            Map(x => x.ModuleId);
            Map(x => x.Hardlock);
            Map(x => x.InternalInspectionNumber);
            Map(x => x.PlatformVersion);
            Map(x => x.Branding);
            Map(x => x.ModuleSerialNumber);
            Map(x => x.PsuSerialNumber);
            Map(x => x.Frequency);
            Map(x => x.Stagger);
            Map(x => x.RejectType);
            Map(x => x.CustomerCostCenter);
            Map(x => x.DepartmentName);
            Map(x => x.DepartmentId);
            // A second link to Customer through its own ProposedCustomerID column, so a device can
            // reference two customers at once.
            References<Entities.Customer>(x => x.ProposedCustomer).Column("ProposedCustomerID");
            Map(x => x.ProposedSerialNumber);
            Map(x => x.SapiObjectId);
            // StringClob with nvarchar(max) lets ConfigurationNotes hold text past the default
            // string length; the SQL type takes effect when the schema is generated from this map.
            Map(x => x.ConfigurationNotes).CustomType("StringClob").CustomSqlType("nvarchar(max)");
            References<Entities.Manufacturer>(x => x.Manufacturer).Column("ManufacturerID");
            Map(x => x.ReferenceProductDescription);
            References<Entities.ServiceHierarchy>(x => x.ServiceHierarchy).Column("ServiceHierarchyID");
            Map(x => x.AlternateAssetID);
            Map(x => x.iObjectNote1);
            Map(x => x.iObjectNote2);
            Map(x => x.iObjectNote3);
            Map(x => x.IsUnderContract);
            Map(x => x.IpAddress);
            Map(x => x.VerifiedUntilDate);

            References<Entities.SalesOrg>(x => x.SalesOrg).Column("SalesOrgID");
            // Inverse() leaves DeviceID to be written from the factor side, so adding a factor
            // here without setting its Device stores no link; with no cascade, factors are saved
            // on their own.
            HasMany<Entities.DeviceEnvironmentalFactor>(x => x.DeviceEnvironmentalFactors).Inverse().KeyColumn("DeviceID");
            Map(x => x.StickerId);

        }
    }
}
