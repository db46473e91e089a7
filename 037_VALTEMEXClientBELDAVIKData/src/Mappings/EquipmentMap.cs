/*
 * Maps Equipment onto the Equipment table. Scalar properties go to columns named after them, and
 * type and class become many-to-one links. Two dimension value objects are flattened into prefixed
 * columns of the same row, and certification cases are linked through a join table. Loading an
 * Equipment therefore reads one row plus its certification case links, fetched at once rather than
 * on first access.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EquipmentMap : ClassMap<Equipment>
    {
        public EquipmentMap()
        {
            Table("Equipment");

            Id(x => x.Id).Column("EquipmentID");

            Map(x => x.ServerId);

            // The equipment and its class each have their own mapped EquipmentTypeId, so an
            // equipment's type is read from this row's column and not through its class.
            References(x => x.EquipmentType).Column("EquipmentTypeId");
            References(x => x.EquipmentClass).Column("EquipmentClassId");

            Map(x => x.EquipmentNumber);
            Map(x => x.CertificateNumber);
            Map(x => x.DateOfIssue);
            Map(x => x.CalibrationDueDate);
            Map(x => x.CalibrationLab);
            Map(x => x.Description1);
            Map(x => x.Description2);
            Map(x => x.Details);
            Map(x => x.IsPrimary);
            Map(x => x.IsDeleted);
            Map(x => x.DataHasChanged);
            Map(x => x.IsCustom);
            Map(x => x.IsFavorite);
            Map(x => x.ModelType);
            Map(x => x.BuretteType);
            Map(x => x.Uncertainty);
            Map(x => x.BuretteVolume);
            Map(x => x.Supplier);
            Map(x => x.TrimmingResistorCertifiedValue);
            Map(x => x.ChipId);
            Map(x => x.FirmwareVersion);
            Map(x => x.Certified); 
            Map(x => x.UnitOfMeasure);
            Map(x => x.EditingLocked);
            Map(x => x.ReferenceBuretteIsSerialNoOnGlass);
            Map(x => x.SensorModelType);
            Map(x => x.SensorSerialNumber);
            Map(x => x.SortOrder);

            // ActualDimension is a component, not an entity: its Height, Width and Length are
            // stored in this Equipment row, and it has no table or identity of its own.
            Component(x => x.ActualDimension, a =>
                                              {
                                                  // These column names are the database names exactly
                                                  // as written and differ from the property names, so
                                                  // any rename here must match the schema.
                                                  a.Map(x => x.Height).Column("ActualHeigth");
                                                  a.Map(x => x.Width).Column("ActualWidth");
                                                  a.Map(x => x.Length).Column("ActualLength");
                                              });

            Component(x => x.NominalDimension, a =>
                                               {
                                                   a.Map(x => x.Height).Column("NominalHeigth");
                                                   a.Map(x => x.Width).Column("NominalWidth");
                                                   a.Map(x => x.Length).Column("NominalLength");
                                               });

            // The join table pairs EquipmentId with CertificationCaseId, and Not.LazyLoad fetches
            // the cases whenever an Equipment is loaded.
            HasManyToMany(x => x.CertificationCases)
                .Table("CertificationCaseEquipment")
                .ParentKeyColumn("EquipmentId")
                .ChildKeyColumn("CertificationCaseId")
                .Not.LazyLoad(); 
        }
    }
}
