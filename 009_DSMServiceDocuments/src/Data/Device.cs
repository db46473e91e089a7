/*
 * Holds one device of a service document as change-notifying string properties, plus a ServiceData
 * dictionary of dotted keys to values. Each constructor fills only ServiceData. The XML and JSON
 * constructors start from an empty dictionary and hand it by ref to
 * ServiceDocumentData.GetDeviceServiceData; the dictionary constructor takes the given instance.
 * LoadFromDeviceBO then copies identification values from the DSM device, some of them only where
 * the device has one.
 */
using System.Xml;
using System.Xml.Serialization;
using BELDAVIK.WPF.Core.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.WPF.Core.Common;

namespace DSMServiceDocuments.Data
{
    /// <summary>
    /// One device of a service document: its identification, its measuring configuration and the
    /// service data (test results) of the input file as flat dotted keys. ServiceDocumentData picks
    /// the constructor from the kind of service data it holds (XML node, dictionary or JSON object).
    /// </summary>
    [XmlType("Device")]
    public class Device : PropertyNotificationObject
    {
        /// <summary>
        /// Never null after construction: the default constructor creates it, and the dictionary
        /// constructor falls back to a new one.
        /// </summary>
        private ObservableDictionary<string, string> _serviceData;
        private string _serialNumber;
        private string _terminalSerialNumber;
        private string _terminalType;
        private string _modelType;
        private string _manufacturer;
        private string _modelName;
        private string _configurationName;
        /// <summary>
        /// The range, capacity, class and unit fields below, together with ModelType,
        /// ConfigurationName, Description and Location, are untouched by LoadFromDeviceBO and keep
        /// whatever other code assigns.
        /// </summary>
        private string _rangeType;
        private string _capacity1;
        private string _capacity2;
        private string _capacity3;
        private string _capacity4;
        private string _d1;
        private string _d2;
        private string _d3;
        private string _d4;
        private string _e1;
        private string _e2;
        private string _e3;
        private string _e4;
        private string _class;
        private string _unitOfMeasure;
        private string _assetNumber;
        private string _description;
        private string _location;
        private string _customerId;
        private string _alternateModelName;
        private string _alternateAssetId;
        private string _building;
        private string _floor;
        private string _room;
        private string _softwareVersion;
        private string _systemName;

        /// <summary>
        /// The XML and JSON constructors chain here, so their dictionary exists before the helper
        /// is called with it by ref.
        /// </summary>
        private Device()
        {
            _serviceData = new ObservableDictionary<string, string>();
        }

        /// <summary>
        /// The service data of an XML input file: each child element of the node is flattened into
        /// dotted keys.
        /// </summary>
        private Device(XmlNode serviceData) : this()
        {
            // A null node gives a device with an empty ServiceData.
            if (serviceData == null)
            {
                return;
            }

            foreach (XmlNode child in serviceData.ChildNodes)
            {
                // Only element children are passed on; text, comment and whitespace nodes directly
                // under the node are skipped.
                if (child is XmlElement)
                {
                    // The field is passed by ref with an empty key prefix, so the helper adds to,
                    // or may replace, the dictionary this device keeps.
                    ServiceDocumentData.GetDeviceServiceData(string.Empty, child, ref _serviceData, null);
                }
            }
        }

        /// <summary>
        /// Does not chain to the default constructor: the given dictionary is kept as the same
        /// instance, not copied, so later changes by the caller show in ServiceData.
        /// </summary>
        private Device(ObservableDictionary<string, string> serviceData)
        {
            // A null argument gives an empty dictionary, matching the other constructors.
            _serviceData = serviceData ?? new ObservableDictionary<string, string>();
        }

        /// <summary>
        /// The service data of a JSON input file: its properties as they stand.
        /// </summary>
        private Device(JObject serviceData) : this()
        {
            // A null object leaves ServiceData empty.
            if (serviceData != null)
            {
                // Same helper and ref passing as the XML path, here with the whole object rather
                // than child by child.
                ServiceDocumentData.GetDeviceServiceData(string.Empty, serviceData, ref _serviceData, null);
            }
        }

        /// <summary>
        /// Serialized under the element name ServiceData; the setter replaces the whole dictionary
        /// through SetProperty.
        /// </summary>
        [XmlElement(ElementName = "ServiceData")]
        public ObservableDictionary<string, string> ServiceData
        {
            get => _serviceData;
            set => SetProperty(nameof(ServiceData), ref _serviceData, value);
        }

        /// <summary>
        /// Copies the DSM device's identification; the values read from the input file stay where the
        /// device has none.
        /// </summary>
        public void LoadFromDeviceBO(IDevice device)
        {
            // A null device leaves every property as it was.
            if (device == null)
            {
                return;
            }

            // SerialNumber, and the values from CustomerId on, are taken as they stand, so a null
            // on the device clears a value the input file set.
            SerialNumber = device.SerialNumber;
            // ModelName, Manufacturer, TerminalSerialNumber and TerminalType keep their current
            // value when the device gives null; for example, a device without a Model leaves
            // ModelName as the input file had it.
            ModelName = device.Model?.Name ?? ModelName;
            Manufacturer = device.Manufacturer?.Name ?? Manufacturer;
            TerminalSerialNumber = device.TerminalSerialNumber ?? TerminalSerialNumber;
            TerminalType = device.TerminalType ?? TerminalType;
            // Null when the device has no customer; otherwise the same location number that
            // Customer.CustomerID is set from.
            CustomerId = device.Customer?.CustomerLocationNumber;
            AlternateModelName = device.AlternateModelName;
            AlternateAssetId = device.AlternateAssetID;
            AssetNumber = device.AssetNumber;
            Building = device.Building;
            Floor = device.Floor;
            Room = device.Room;
            SoftwareVersion = device.SoftwareVersion;
            SystemName = device.SystemName;
        }

        /// <summary>
        /// Each setter hands SetProperty its own name through nameof; all properties below follow
        /// this pattern.
        /// </summary>
        public string SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(nameof(SerialNumber), ref _serialNumber, value);
        }

        public string TerminalSerialNumber
        {
            get => _terminalSerialNumber;
            set => SetProperty(nameof(TerminalSerialNumber), ref _terminalSerialNumber, value);
        }

        public string TerminalType
        {
            get => _terminalType;
            set => SetProperty(nameof(TerminalType), ref _terminalType, value);
        }

        public string ModelType
        {
            get => _modelType;
            set => SetProperty(nameof(ModelType), ref _modelType, value);
        }

        public string Manufacturer
        {
            get => _manufacturer;
            set => SetProperty(nameof(Manufacturer), ref _manufacturer, value);
        }

        public string ModelName
        {
            get => _modelName;
            set => SetProperty(nameof(ModelName), ref _modelName, value);
        }

        public string ConfigurationName
        {
            get => _configurationName;
            set => SetProperty(nameof(ConfigurationName), ref _configurationName, value);
        }

        public string RangeType
        {
            get => _rangeType;
            set => SetProperty(nameof(RangeType), ref _rangeType, value);
        }

        /// <summary>
        /// Capacity1 to Capacity4 are kept as text, with no numeric parsing here.
        /// </summary>
        public string Capacity1
        {
            get => _capacity1;
            set => SetProperty(nameof(Capacity1), ref _capacity1, value);
        }

        public string Capacity2
        {
            get => _capacity2;
            set => SetProperty(nameof(Capacity2), ref _capacity2, value);
        }

        public string Capacity3
        {
            get => _capacity3;
            set => SetProperty(nameof(Capacity3), ref _capacity3, value);
        }

        public string Capacity4
        {
            get => _capacity4;
            set => SetProperty(nameof(Capacity4), ref _capacity4, value);
        }

        public string D1
        {
            get => _d1;
            set => SetProperty(nameof(D1), ref _d1, value);
        }

        public string D2
        {
            get => _d2;
            set => SetProperty(nameof(D2), ref _d2, value);
        }

        public string D3
        {
            get => _d3;
            set => SetProperty(nameof(D3), ref _d3, value);
        }

        public string D4
        {
            get => _d4;
            set => SetProperty(nameof(D4), ref _d4, value);
        }

        public string E1
        {
            get => _e1;
            set => SetProperty(nameof(E1), ref _e1, value);
        }

        public string E2
        {
            get => _e2;
            set => SetProperty(nameof(E2), ref _e2, value);
        }

        public string E3
        {
            get => _e3;
            set => SetProperty(nameof(E3), ref _e3, value);
        }

        public string E4
        {
            get => _e4;
            set => SetProperty(nameof(E4), ref _e4, value);
        }

        public string Class
        {
            get => _class;
            set => SetProperty(nameof(Class), ref _class, value);
        }

        public string UnitOfMeasure
        {
            get => _unitOfMeasure;
            set => SetProperty(nameof(UnitOfMeasure), ref _unitOfMeasure, value);
        }

        public string AssetNumber
        {
            get => _assetNumber;
            set => SetProperty(nameof(AssetNumber), ref _assetNumber, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(nameof(Description), ref _description, value);
        }

        public string Location
        {
            get => _location;
            set => SetProperty(nameof(Location), ref _location, value);
        }

        /// <summary>
        /// Set only from the device's customer in LoadFromDeviceBO.
        /// </summary>
        public string CustomerId
        {
            get => _customerId;
            set => SetProperty(nameof(CustomerId), ref _customerId, value);
        }

        public string AlternateModelName
        {
            get => _alternateModelName;
            set => SetProperty(nameof(AlternateModelName), ref _alternateModelName, value);
        }

        public string AlternateAssetId
        {
            get => _alternateAssetId;
            set => SetProperty(nameof(AlternateAssetId), ref _alternateAssetId, value);
        }

        public string Building
        {
            get => _building;
            set => SetProperty(nameof(Building), ref _building, value);
        }

        public string Floor
        {
            get => _floor;
            set => SetProperty(nameof(Floor), ref _floor, value);
        }

        public string Room
        {
            get => _room;
            set => SetProperty(nameof(Room), ref _room, value);
        }

        public string SoftwareVersion
        {
            get => _softwareVersion;
            set => SetProperty(nameof(SoftwareVersion), ref _softwareVersion, value);
        }

        public string SystemName
        {
            get => _systemName;
            set => SetProperty(nameof(SystemName), ref _systemName, value);
        }
    }
}
