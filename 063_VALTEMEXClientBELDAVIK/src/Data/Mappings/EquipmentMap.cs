/*
 * Maps the Equipment entity onto the Equipment table with FluentNHibernate. Plain properties
 * become columns, two references become foreign keys, and two dimension objects are stored inline
 * as column groups. Certification cases are linked through a separate join table.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EquipmentMap : ClassMap<Equipment>
    {
        public EquipmentMap()
        {
            Table("Equipment");
            // The key property Id is read from and written to the EquipmentID column, not a column
            // named Id.
            Id(x => x.Id).Column("EquipmentID");
            // Map without a column name uses the property name as the column, so renaming any of
            // these properties also changes the column NHibernate expects.
            Map(x => x.ServerId);
            // Many-to-one link: the EquipmentTypeId column holds the key of an EquipmentType row.
            References<EquipmentType>(x => x.EquipmentType).Column("EquipmentTypeId");
            References<EquipmentClass>(x => x.EquipmentClass).Column("EquipmentClassId");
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
            // A component keeps the dimension in the Equipment row itself, with no table of its
            // own. The column names, including "ActualHeigth", must match the table exactly.
            Component(x => x.ActualDimension, c => { c.Map(x => x.Height, "ActualHeigth"); c.Map(x => x.Width, "ActualWidth"); c.Map(x => x.Length, "ActualLength"); });
            // Same three properties with a Nominal prefix, so the two dimensions land in separate
            // columns.
            Component(x => x.NominalDimension, c => { c.Map(x => x.Height, "NominalHeigth"); c.Map(x => x.Width, "NominalWidth"); c.Map(x => x.Length, "NominalLength"); });
            // Inverse means the CertificationCase side owns the CertificationCaseEquipment rows;
            // adding a case only here writes no link row. Cascade.SaveUpdate passes saves on
            // to the linked cases, and Not.LazyLoad loads them together with each equipment.
            HasManyToMany(x => x.CertificationCases).Table("CertificationCaseEquipment").ParentKeyColumn("EquipmentId").ChildKeyColumn("CertificationCaseId").Inverse().Cascade.SaveUpdate().Not.LazyLoad();

        }
    }
}
