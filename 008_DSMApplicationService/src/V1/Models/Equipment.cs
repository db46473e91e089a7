/*
 * Carries an equipment record across the service boundary and maps it to and from the domain
 * equipment entity. The constructor reads an IEquipment and flattens it: type and class become
 * small id/name objects, dimensions become contract Dimension objects, and the Details XML becomes
 * its markup string. Save goes the other way. It asks the equipment process for a fresh entity and
 * looks up type and class by id through their own process proxies. It then copies the fields
 * across, reparses Details and submits the entity with AddUpdateEquipment.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class Equipment
    {
        #region [[ PROPERTIES ]]

        [DataMember]
        public Dimension ActualDimension { get; set; }

        [DataMember]
        public string BuretteType { get; set; }

        [DataMember]
        public double? BuretteVolume { get; set; }

        [DataMember]
        public DateTime? CalibrationDueDate { get; set; }

        [DataMember]
        public string CalibrationLab { get; set; }

        [DataMember]
        public string CertificateNumber { get; set; }

        [DataMember]
        public List<String> CertificationCases { get; set; }

        [DataMember]
        public bool? Certified { get; set; }

        [DataMember]
        public string ChipId { get; set; }

        [DataMember]
        public DateTime? DateOfIssue { get; set; }

        [DataMember]
        public string Description1 { get; set; }

        [DataMember]
        public string Description2 { get; set; }

        [DataMember]
        public string Details { get; set; }

        [DataMember]
        public bool EditingLocked { get; set; }

        [DataMember]
        public EquipmentClass EquipmentClass { get; set; }

        [DataMember]
        public string EquipmentNumber { get; set; }

        [DataMember]
        public EquipmentType EquipmentType { get; set; }

        [DataMember]
        public string FirmwareVersion { get; set; }

        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public bool IsCustom { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public bool IsFavorite { get; set; }

        [DataMember]
        public bool IsPrimary { get; set; }

        [DataMember]
        public string ModelType { get; set; }

        [DataMember]
        public Dimension NominalDimension { get; set; }

        [DataMember]
        public long? ServerId { get; set; }

        [DataMember]
        public string Supplier { get; set; }

        [DataMember]
        public double? TrimmingResistorCertifiedValue { get; set; }

        [DataMember]
        public double? Uncertainty { get; set; }

        [DataMember]
        public string UnitOfMeasure { get; set; }

        [DataMember]
        public bool ReferenceBuretteIsSerialNoOnGlass { get; set; }

        [DataMember]
        public string SensorModelType { get; set; }

        [DataMember]
        public string SensorSerialNumber { get; set; }

        /// <summary>
        /// Private, yet marked DataMember, so the data contract serializer still writes and reads
        /// it; other code can't read or set it, and it only moves from the entity in the
        /// constructor back to the entity in Save.
        /// </summary>
        [DataMember]
        private short? SortOrder { get; set; }

        #endregion

        #region [[ Constructor ]]

        /// <summary>
        /// Leaves every member at its default: nullable values and references null, flags false, Id
        /// zero.
        /// </summary>
        public Equipment()
        {
        }

        public Equipment(IEquipment equipment)
        {
            // A null source gives an object with all defaults instead of throwing.
            if (equipment == null) return;

            Id = equipment.EntityId.Id;
            ServerId = equipment.ServerId;
            // Precondition: the source must have an equipment type, since it is read without a
            // null check; only the class and the two dimensions are checked for null.
            EquipmentType = new EquipmentType {
                Id = equipment.EquipmentType.EntityId.Id,
                Name = equipment.EquipmentType.Name
            };
            EquipmentClass = (equipment.EquipmentClass != null) ? new EquipmentClass { Id = equipment.EquipmentClass.EntityId.Id, Name = equipment.EquipmentClass.Name } : null;
            EquipmentNumber = equipment.EquipmentNumber;
            CertificateNumber = equipment.CertificateNumber;
            DateOfIssue = equipment.DateOfIssue;
            CalibrationDueDate = equipment.CalibrationDueDate;
            CalibrationLab = equipment.CalibrationLab;
            Description1 = equipment.Description1;
            Description2 = equipment.Description2;
            // Keeps only the inner markup of the XML document, so a null document gives null and
            // Save can rebuild it with LoadXml.
            Details = equipment.Details?.InnerXml;
            IsPrimary = equipment.IsPrimary;
            IsDeleted = equipment.IsDeleted;
            IsCustom = equipment.IsCustom;
            IsFavorite = equipment.IsFavorite;
            // A new list is built, so later changes to either list don't affect the other; a null
            // source list stays null here.
            CertificationCases = equipment.CertificationCases == null ? null : new List<string>(equipment.CertificationCases);
            ModelType = equipment.ModelType;
            BuretteType = equipment.BuretteType;
            BuretteVolume = equipment.BuretteVolume;
            Uncertainty = equipment.Uncertainty;
            Supplier = equipment.Supplier;
            TrimmingResistorCertifiedValue = equipment.TrimmingResistorCertifiedValue;
            ChipId = equipment.ChipId;
            FirmwareVersion = equipment.FirmwareVersion;
            Certified = equipment.Certified;
            // Height is mapped onto the contract member Height, which is the name that
            // goes on the wire.
            ActualDimension = (equipment.ActualDimension != null) ? new Dimension { Height = equipment.ActualDimension.Height, Width = equipment.ActualDimension.Width, Length = equipment.ActualDimension.Length } : null;
            NominalDimension = (equipment.NominalDimension != null) ? new Dimension { Height = equipment.NominalDimension.Height, Width = equipment.NominalDimension.Width, Length = equipment.NominalDimension.Length } : null;
            UnitOfMeasure = equipment.UnitOfMeasure;

            EditingLocked = equipment.EditingLocked;
            ReferenceBuretteIsSerialNoOnGlass = equipment.ReferenceBuretteIsSerialNoOnGlass;
            SensorModelType = equipment.SensorModelType;
            SensorSerialNumber = equipment.SensorSerialNumber;
            SortOrder = equipment.SortOrder;
        }

        #endregion


        public void Save()
        {
            // Each Save creates its own three proxies; none are held by the object.
            var proxyEquipmentProcess = Proxy.Current.Factory.CreateProxy<IEquipmentProcess>();
            var proxyEquipmentTypeProcess = Proxy.Current.Factory.CreateProxy<IEquipmentTypeProcess>();
            var proxyEquipmentClassProcess = Proxy.Current.Factory.CreateProxy<IEquipmentClassProcess>();

            // The process supplies the blank entity, and its id is then overwritten with this
            // object's Id and ServerId.
            var equipment = proxyEquipmentProcess.Call(x => x.InitializeEquipment());
            equipment.EntityId.Id = Id;
            equipment.ServerId = ServerId;
            // Type and class are fetched again by id, so only the Id of the contract objects
            // matters here and their Name is ignored; a null contract object sets null on the
            // entity.
            equipment.EquipmentType = this.EquipmentType == null ? null : proxyEquipmentTypeProcess.Call(x => x.GetEquipmentType(new Identifier<IEquipmentType>(this.EquipmentType.Id)));
            equipment.EquipmentClass =
                this.EquipmentClass == null ?
                null : proxyEquipmentClassProcess.Call(x => x.GetEquipmentClass(new Identifier<IEquipmentClass>(this.EquipmentClass.Id)));
            equipment.EquipmentNumber = EquipmentNumber;
            equipment.CertificateNumber = CertificateNumber;
            equipment.DateOfIssue = DateOfIssue;
            equipment.CalibrationDueDate = CalibrationDueDate;
            equipment.CalibrationLab = CalibrationLab;
            equipment.Description1 = Description1;
            equipment.Description2 = Description2;
            // When Details is null the entity keeps whatever InitializeEquipment gave it. A string
            // that isn't well-formed XML makes LoadXml throw, and the save stops before anything
            // is written.
            if (Details != null)
            {
                equipment.Details = new XmlDocument();
                equipment.Details.LoadXml(Details);
            }
            equipment.IsPrimary = IsPrimary;
            equipment.IsDeleted = IsDeleted;
            equipment.IsCustom = IsCustom;
            // Unlike the constructor, a null list becomes an empty list, so a read followed by a
            // save turns null into empty.
            equipment.CertificationCases = CertificationCases != null ? new List<string>(CertificationCases) : new List<string>();
            equipment.ModelType = this.ModelType;
            equipment.BuretteType = BuretteType;
            equipment.BuretteVolume = BuretteVolume;
            equipment.Uncertainty = Uncertainty;
            equipment.Supplier = Supplier;
            equipment.TrimmingResistorCertifiedValue = TrimmingResistorCertifiedValue;
            equipment.ChipId = ChipId;
            equipment.FirmwareVersion = FirmwareVersion;
            equipment.Certified = Certified;
            // Rebuilt through the domain factory from the contract dimension; a null dimension
            // stays null.
            equipment.ActualDimension = (this.ActualDimension != null) ? VALTEMEX.Data.Core.DomainDriven.Dimension.CreateDimension(ActualDimension.Height, ActualDimension.Width, ActualDimension.Length) : null;
            equipment.NominalDimension = (this.NominalDimension != null) ? VALTEMEX.Data.Core.DomainDriven.Dimension.CreateDimension(NominalDimension.Height, NominalDimension.Width, NominalDimension.Length) : null;
            equipment.UnitOfMeasure = UnitOfMeasure;
            equipment.EditingLocked = EditingLocked;
            equipment.ReferenceBuretteIsSerialNoOnGlass = ReferenceBuretteIsSerialNoOnGlass;
            equipment.SensorModelType = SensorModelType;
            equipment.SensorSerialNumber = SensorSerialNumber;
            equipment.SortOrder = SortOrder;

            // This is the only write call; any failure in the lookups or the XML parse above means
            // it is never reached.
            proxyEquipmentProcess.Call(x => x.AddUpdateEquipment(equipment));
        }
    }
}
