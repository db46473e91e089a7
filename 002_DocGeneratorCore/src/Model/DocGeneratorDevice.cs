/*
 * Models one device on a service document. It holds the asset fields, the device-type numbering
 * and a key/value specification set, and it re-links service events recalled from a saved document
 * to live events from the ARM service. The numbered constructor can copy every scalar field from
 * the main device. LoadSpecificationData or CreateSpecifcation must run before AddSpecification,
 * because AddSpecification uses Specification directly. AttachServiceEvents must run before
 * GetServiceEventBindedValue, which reads the events it filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocGenerator.Core.Service.ArmService;
using DocGenerator.Core.Common;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Globalization;
using DocGenerator.Core.ViewModels.Templates;
using DocGenerator.Core.ViewModels;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.Extensions;
using DocGenerator.Core.Utils;


namespace DocGenerator.Core.Model
{
    /// <summary>
    /// The base class supplies the FindTranslation lookup and the static ServiceClient used below.
    /// </summary>
    public class DocGeneratorDevice : ValidatedBaseViewModel, IBindable
    {
        public static readonly string DevicePrefix = "device";
        public static readonly string MainDevice = "mainDevice";
        private int _deviceNumber;
        private DocGeneratorDeviceType _selectedDeviceType;

        public SpecificationData Specification { get; set; }

        /// <summary>
        /// Starts with an empty AttachedServiceEvents and leaves RetrievedServiceEvents null.
        /// </summary>
        public DocGeneratorDevice()
        {
            AttachedServiceEvents = new Dictionary<int, ServiceEvent>();
        }

        /// <summary>
        /// Builds a numbered device of the given type. When mainDeviceType names this same type and
        /// number, the new device takes the main device's scalar values.
        /// </summary>
        public DocGeneratorDevice(string deviceType, int index, string deviceTypeName, string mainDeviceType, DocGeneratorDevice mainDevice, int max, int order)
        {
            AttachedServiceEvents = new Dictionary<int, ServiceEvent>();
            // Unlike the parameterless constructor, this one starts RetrievedServiceEvents as an
            // empty list, so AttachServiceEvents finds nothing until the list is filled.
            RetrievedServiceEvents = new List<XmlServiceEvent>();
            SelectedDeviceType = new DocGeneratorDeviceType(deviceType, index, deviceTypeName, max, order);
            DeviceNumber = index;

            // The match is exact, case-sensitive text with one space between name and number. For
            // example, deviceTypeName "Scale" and index 2 match only "Scale 2".
            if (mainDeviceType == deviceTypeName + " " + index)
            {
                this.CopyAttributesFromOtheDevice(mainDevice);
            }
        }



        /// <summary>
        /// Replaces Specification with what the service holds for this DeviceId and template name.
        /// If no record exists or its data can't be parsed, it gets a fresh empty set.
        /// </summary>
        public void LoadSpecificationData(string templateName)
        {
            Specification = SpecificationData.Load(this, templateName);
        }

        /// <summary>
        /// Builds Specification from a record the caller already has, without calling the service.
        /// The record's Data is parsed directly, so it must be valid XML.
        /// </summary>
        public void LoadSpecificationData(Specification _specification, string templateName)
        {
            Specification = SpecificationData.Load(_specification, DeviceId, templateName);
        }

        /// <summary>
        /// Starts a new empty specification for DeviceId with the given certificate and discards
        /// any loaded one.
        /// </summary>
        public void CreateSpecifcation(string certificate)
        {
            SpecificationData data = new SpecificationData();
            data.InitSpecification(DeviceId, certificate);
            Specification = data;
        }
        /// <summary>
        /// Does nothing until a load or create method has set Specification. SpecificationData.Save
        /// then also skips the service call when no items were added.
        /// </summary>
        public void SaveDeviceSpecification(string documentNumber)
        {
            if (Specification != null)
                Specification.Save(documentNumber);
        }

        /// <summary>
        /// The key is the position of the matching entry in RetrievedServiceEvents, not an event
        /// id.
        /// </summary>
        public Dictionary<int,ServiceEvent> AttachedServiceEvents { get; set; }



        #region General Asset Properties
        public string SerialNumber { get; set; }
        public string CustomerId { get; set; }
        public string ModelName { get; set; }
        public string Manufacturer { get; set; }
        public string Description { get; set; }
        public string Building { get; set; }
        public string Floor { get; set; }
        public string LocationNumber { get; set; }
        public string AssetNumber { get; set; }
        public string AlternateAssetId { get; set; }
        public decimal? Capacity1 { get; set; }
        public decimal? Capacity2 { get; set; }
        public decimal? Capacity3 { get; set; }
        public decimal? Capacity4 { get; set; }
        public decimal? D1 { get; set; }
        public decimal? D2 { get; set; }
        public decimal? D3 { get; set; }
        public decimal? D4 { get; set; }
        public decimal? E1 { get; set; }
        public decimal? E2 { get; set; }
        public decimal? E3 { get; set; }
        public decimal? E4 { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string SystemRegistrationNumber { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string SoftwareVersion { get; set; }
        public string LegalForTradeSysNum { get; set; }
        public long DeviceId { get; set; }
        public string Room { get; set; }
        public string Location { get; set; }
        public string ModelType { get; set; }
        public string Class { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string ConfigurationName { get; set; }
        public int? Range { get; set; }
        public string UnitOfMeasure { get; set; }
        public string InstrumentType { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public DateTime? WarrantyEndDate { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public DateTime? WarrantyStartDate { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public DateTime? PurchaseDate { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public DateTime? InstallDate { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public DateTime? OutOfServiceDate { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public DateTime? LastMaintenanceDate { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string LastMaintenanceTechnician { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP | SAPUserType.SAPPrep)] public string MTReferenceProduct { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP | SAPUserType.SAPPrep)] public string ReferenceProductDescription { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string CustomerCostCenter { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string SystemName { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public bool SpecialEnvironmentFactor { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string EnvironmentalCode { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public bool LegalForTrade { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string ConfigurationNotes { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string DepartmentName { get; set; }
        [DisableForSAPUserType(SAPUserType.NonSAP)] public string ServiceNotes1
        {
            get;
            set;
        }

        [DisableForSAPUserType(SAPUserType.NonSAP)] public string ServiceNotes2
        {
            get;
            set;
        }

        [DisableForSAPUserType(SAPUserType.NonSAP)] public string ServiceNotes3
        {
            get;
            set;
        }

        /// <summary>
        /// Raises a change notification for DeviceNumber on every set, even when the value is
        /// unchanged.
        /// </summary>
        public int DeviceNumber
        {
            get
            {
                return _deviceNumber;
            }
            set
            {
                _deviceNumber = value;
                this.RaisePropertyChanged(() => DeviceNumber);
            }
        }

        public string DeviceDocId
        {
            get
            {
                // Computed on each read. For example, DeviceNumber 3 gives "device3".
                return string.Format("{0}{1}", DevicePrefix, DeviceNumber);
            }
        }


        public DocGeneratorDeviceType SelectedDeviceType
        {
            get
            {
                return _selectedDeviceType;
            }
            set
            {
                // Null assignments are ignored, so once a type is set it can be replaced but never
                // cleared.
                if (value != null)
                {
                    _selectedDeviceType = value;
                    this.RaisePropertyChanged(() => SelectedDeviceType);
                }
            }
        }

        public string DeviceType
        {
            get
            {
                // With no type set, both null-conditional parts format as empty text and the
                // result is a lone space. Name "Scale" with CurrentNumber 2 gives "Scale 2".
                return string.Format("{0} {1}", SelectedDeviceType?.Name, SelectedDeviceType?.CurrentNumber);
            }
        }

        public string DeviceTypeNormalized
        {
            get
            {
                // The same as DeviceType without the space, for example "Scale2", or empty text
                // when no type is set.
                return string.Format("{0}{1}", SelectedDeviceType?.Name, SelectedDeviceType?.CurrentNumber);
            }
        }

        /// <summary>
        /// Assigns a new copy rather than the passed instance, so later changes to this device's
        /// numbering don't touch the argument.
        /// </summary>
        public void AssignDeviceType(DocGeneratorDeviceType deviceType, int currentNumber)
        {
            SelectedDeviceType = new DocGeneratorDeviceType()
            {
                CurrentNumber = currentNumber,
                Label = deviceType.Label,
                Name = deviceType.Name,
                MaxNumber = deviceType.MaxNumber,
                SelectedNumber = deviceType.SelectedNumber
            };
        }

        /// <summary>
        /// Takes the device data (serial number, model, capacities, dates ...) of another device.
        /// </summary>
        public void CopyAttributesFromOtheDevice(DocGeneratorDevice other)
        {
            if (other == null)
                return;
            // Visits only the public instance properties declared on this class, so inherited
            // view-model state is not copied.
            foreach (var prop in typeof(DocGeneratorDevice).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
            {
                // Unwraps nullable types, so decimal? and DateTime? are treated as decimal and
                // DateTime.
                var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                // Computed properties such as DeviceType and DeviceDocId, and object-typed ones
                // such as Specification, SelectedDeviceType and the event collections, are
                // skipped. DeviceNumber, DeviceId, the bool flags and RetrievedDeviceType are
                // copied along with the asset fields.
                if (prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0 && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)))
                    prop.SetValue(this, prop.GetValue(other));
            }
        }

        #region Used for data binding from retrieved Document
        /// <summary>
        /// Filled from a saved document. Each entry's name and timestamp are matched against the
        /// live service events by AttachServiceEvents.
        /// </summary>
        public List<XmlServiceEvent> RetrievedServiceEvents { get; set; }
        public string RetrievedDeviceType { get; set; }
        public int RetrievedDeviceTypeNumber { get; set; }
        public bool IsDocumentMainDevice { get; set; }

        /// <summary>
        /// Looks for a live event with the same EventName and an equal TimeStamp for each retrieved
        /// entry. Entries with no match leave their index absent from AttachedServiceEvents.
        /// </summary>
        public void AttachServiceEvents()
        {
            if (RetrievedServiceEvents != null)
            {
                RetrievedServiceEvents.ForEach((se) =>
                {
                    
                    // The service query runs once per retrieved entry, with the same CustomerId
                    // and SerialNumber every time.
                    var armService = ValidatedBaseViewModel.ServiceClient.GetArmServiceClient();
                    var devices = armService.Service.GetServiceEvents(CustomerId, SerialNumber);
                    var serviceEvent = devices.FirstOrDefault(x => x.EventName == se.ServiceEventName && x.TimeStamp == se.ServiceEventDate);
                    if (serviceEvent != null)
                    {
                        // The key is the entry's position in RetrievedServiceEvents as returned by
                        // IndexOf.
                        AttachedServiceEvents[this.RetrievedServiceEvents.IndexOf(se)] = serviceEvent;
                    }
                });
            }
        }

        /// <summary>
        /// Updates the first item whose Key equals field, or else appends a new item. For example,
        /// calling it twice with "Range" leaves one item holding the second value.
        /// </summary>
        public void AddSpecification(string field, string val)
        {
            SpecificationDataItem value = Specification.SpecificationItems.FirstOrDefault(x => x.Key == field);
            if (value != null)
            {
                value.Value = val;
            }
            else
            {
                Specification.SpecificationItems.Add(new SpecificationDataItem(){Key=field,Value = val});
            }
        }

        /// <summary>
        /// eventIdx must be a key that AttachServiceEvents filled in. The checks are case-sensitive
        /// and not exclusive: date, then name, then file, and the last one that matches wins. A
        /// parameter containing none of the three returns empty text.
        /// </summary>
        public string GetServiceEventBindedValue(string updateParameter, int eventIdx)
        {
            string val = string.Empty;
            var serviceEvent = AttachedServiceEvents[eventIdx];
            if (updateParameter.Contains("serviceeventdate"))
            {
                // Uses the invariant culture, so the text does not depend on the machine's
                // regional settings.
                val = serviceEvent.TimeStamp.ToString(CultureInfo.InvariantCulture);
            }
            if (updateParameter.Contains("serviceeventname"))
            {
                val = serviceEvent.EventName;
            }
            if (updateParameter.Contains("serviceeventfile"))
            {
                val = serviceEvent.File;
            }
            return val;
        }

        public string DeviceTypeTranslated
        {
            get
            {
                // SelectedDeviceType must be set. Only the name goes through FindTranslation, and
                // the number is appended unchanged.
                return string.Format("{0} {1}", FindTranslation(SelectedDeviceType.Name), SelectedDeviceType.CurrentNumber);
            }
        }
        #endregion
        #endregion

    }
}
