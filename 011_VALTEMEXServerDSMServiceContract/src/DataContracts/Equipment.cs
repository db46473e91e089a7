/*
 * Describes one piece of equipment exchanged through the service: identity and descriptions,
 * classification, calibration and certification details, burette and sensor data, and two sizes.
 * Classification is carried twice, once in EquipmentType and once inside EquipmentClass, and
 * nothing in this type keeps the two in step. Most optional facts are nullable (dates, volume,
 * certified flag, sort order), so null reads as no value rather than a default. Member names
 * become the wire element names, so renaming a property, such as ServerID with its upper-case D,
 * changes the contract for every client.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class Equipment
    {
        /// <summary>
        /// Both this and NominalDimension are object references and may be null; a Dimension that
        /// is present still reports 0 for any side left unset.
        /// </summary>
        [DataMember]
        public Dimension ActualDimension
        {
            get;
            set;
        }

        [DataMember]
        public string BuretteType
        {
            get;
            set;
        }

        [DataMember]
        public double? BuretteVolume
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? CalibrationDueDate
        {
            get;
            set;
        }

        [DataMember]
        public string CalibrationLab
        {
            get;
            set;
        }

        [DataMember]
        public string CertificateNumber
        {
            get;
            set;
        }

        /// <summary>
        /// A list of strings that may be null as well as empty.
        /// </summary>
        [DataMember]
        public IList<string> CertificationCases
        {
            get;
            set;
        }

        /// <summary>
        /// Three states: true, false, or null when no value was set.
        /// </summary>
        [DataMember]
        public bool? Certified
        {
            get;
            set;
        }

        [DataMember]
        public string ChipId
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? DateOfIssue
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, so a record always carries an explicit deleted state, false when never
        /// set.
        /// </summary>
        [DataMember]
        public bool Deleted
        {
            get;
            set;
        }

        [DataMember]
        public string Description1
        {
            get;
            set;
        }

        [DataMember]
        public string Description2
        {
            get;
            set;
        }

        [DataMember]
        public string Details
        {
            get;
            set;
        }

        [DataMember]
        public EquipmentClass EquipmentClass
        {
            get;
            set;
        }

        [DataMember]
        public string EquipmentNumber
        {
            get;
            set;
        }

        [DataMember]
        public EquipmentType EquipmentType
        {
            get;
            set;
        }

        [DataMember]
        public string FirmwareVersion
        {
            get;
            set;
        }

        [DataMember]
        public bool IsCustom
        {
            get;
            set;
        }

        [DataMember]
        public bool IsPrimary
        {
            get;
            set;
        }

        [DataMember]
        public string ModelType
        {
            get;
            set;
        }

        [DataMember]
        public Dimension NominalDimension
        {
            get;
            set;
        }

        [DataMember]
        public long SequenceNumber
        {
            get;
            set;
        }

        /// <summary>
        /// A free string carried with the record; the contract gives it no format.
        /// </summary>
        [DataMember]
        public string SerializationVersion
        {
            get;
            set;
        }

        [DataMember]
        public long? ServerID
        {
            get;
            set;
        }

        [DataMember]
        public string Supplier
        {
            get;
            set;
        }

        [DataMember]
        public double? TrimmingResistorCertifiedValue
        {
            get;
            set;
        }

        [DataMember]
        public double? Uncertainty
        {
            get;
            set;
        }

        [DataMember]
        public string UnitOfMeasure
        {
            get;
            set;
        }

        [DataMember]
        public string ServiceProviderNumber
        {
            get;
            set;
        }

        [DataMember]
        public bool ReferenceBuretteIsSerialNoOnGlass
        {
            get;
            set;
        }

        [DataMember]
        public string SensorModelType
        {
            get;
            set;
        }

        [DataMember]
        public string SensorSerialNumber
        {
            get;
            set;
        }

        /// <summary>
        /// A nullable short, so values run from -32768 to 32767 and null means no position.
        /// </summary>
        [DataMember]
        public short? SortOrder
        {
            get;
            set;
        }
    }
}
