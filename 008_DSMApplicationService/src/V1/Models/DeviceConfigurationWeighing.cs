using System;
using System.Runtime.Serialization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using Newtonsoft.Json.Linq;
using PRIRONOR.TD.Contracts.Devices.Enums;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Configuration of Device Element and Architecture
    /// </summary>
    [DataContract]
    public class DeviceConfigurationWeighing
    {
        /// <summary>
        /// Returns system-configuration for Device
        /// </summary>
        internal static DeviceConfigurationWeighing Get(String customerId, String serialNumber)
        {
            // A null result from the process still yields an object, through the null-tolerant
            // constructor, with every property left at its type default.
            return new DeviceConfigurationWeighing(
                Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>()
                .Call(x => x.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerId, serialNumber)));
        }

        /// <summary>
        /// Adds or Updates the DSM devices
        /// </summary>
        internal void AddUpdate(String customerId, String serialNumber, IDevice device)
        {
            // The session is opened before any lookup, and the finally block closes it even when a
            // lookup or the save throws.
            IProxy<IExtendedSessionProcess> extSessionProxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                extSessionProxy.Call(x => x.OpenSession());

                IProxy<IDeviceWeighingConfigurationProcess> deviceConfigProxy = Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
                IProxy<IClassProcess> classProxy = Proxy.Current.Factory.CreateProxy<IClassProcess>();
                IProxy<IRangeTypeProcess> rangeProxy = Proxy.Current.Factory.CreateProxy<IRangeTypeProcess>();
                IProxy<IUnitOfMeasureProcess> massUomProxy = Proxy.Current.Factory.CreateProxy<IUnitOfMeasureProcess>();
                IProxy<IInstrumentTypeProcess> instrumentTypeProxy = Proxy.Current.Factory.CreateProxy<IInstrumentTypeProcess>();

                // An existing configuration for this customer and serial number is updated in
                // place; only when none exists is a fresh one initialized, so a second call never
                // creates a duplicate.
                IDeviceWeighingConfiguration dcw = deviceConfigProxy.Call(x => x.GetConfigurationByCustomerLocationNumberAndSerialNumber(customerId, serialNumber))
                    ?? deviceConfigProxy.Call(x => x.InitializeDeviceWeighingConfiguration());

                //Mandatory fields 
                dcw.Device = device;
                // Every field below is copied as it stands, so a null E2 to E4, D2 to D4 or
                // Capacity2 to Capacity4 overwrites any stored value with null.
                dcw.Name = this.Configuration;
                //Possible Fields
                dcw.E1 = this.E1;
                dcw.E2 = this.E2;
                dcw.E3 = this.E3;
                dcw.E4 = this.E4;
                dcw.D1 = this.D1;
                dcw.D2 = this.D2;
                dcw.D3 = this.D3;
                dcw.D4 = this.D4;
                dcw.Capacity1 = this.Capacity1;
                dcw.Capacity2 = this.Capacity2;
                dcw.Capacity3 = this.Capacity3;
                dcw.Capacity4 = this.Capacity4;
                // The lookup is by name, so an empty or unknown RangeType may leave RangeType
                // null, and then InstrumentType and Ranges keep whatever the loaded or initialized
                // configuration already held.
                dcw.RangeType = rangeProxy.Call(x => x.GetRangeTypeByName(this.RangeType));
                // the system still supports weighing configurations, so we need to map them
                if (null != dcw.RangeType)
                {
                    // Item1 holds the instrument type and Item2 the range count derived from the
                    // range type.
                    var instrumentTypeRange = instrumentTypeProxy.Call(x => x.GetInstrumentTypeByRangeType(dcw.RangeType));
                    dcw.InstrumentType = instrumentTypeRange.Item1;
                    dcw.Ranges = instrumentTypeRange.Item2;
                }
                // Unit of measure and class are also resolved by name, so the strings sent in must
                // match the stored names.
                dcw.UnitOfMeasure = massUomProxy.Call(x => x.GetUnitOfMeasureByName(this.UnitOfMeasure));
                dcw.Class = classProxy.Call(x => x.GetClassByName(this.Class));
                dcw.CellId = CellId;
                // Saving happens inside the open session, before the finally block closes it.
                deviceConfigProxy.Call(x => x.AddUpdateDeviceWeighingConfiguration(dcw, true));
            }
            finally
            {
                extSessionProxy.Call(x => x.CloseSession());
            }
        }

        #region Constructors
        /// <summary>
        /// Creates a new empty instance of the DeviceConfigurationWeighing class
        /// </summary>
        public DeviceConfigurationWeighing()
        {
            // Strings start empty rather than null so that callers and serialized output of a
            // fresh instance see empty text.
            this.Configuration = "";
            this.RangeType = "";
            this.Class = "";
            this.UnitOfMeasure = "";
            this.InstrumentType = "";
        }
        /// <summary>
        /// Create a new instance of the DeviceConfigurationWeighing class using an existing IDeviceAutomaticWeighingConfiguration object
        /// </summary>
        public DeviceConfigurationWeighing(IDeviceAutomaticWeighingConfiguration awiConfigWeighing)
        {
            // A null input leaves every property null or zero, including the strings the
            // parameterless constructor would set to empty.
            if (awiConfigWeighing == null)
            {
                return;
            }

            // The child configuration JSON must contain a "Conveyors" array; if that token is
            // absent, SelectToken returns null and ToObject throws.
            var conveyors = JObject.Parse(awiConfigWeighing.ChildConfigurationsJson).SelectToken("Conveyors").ToObject<Conveyor[]>();
            // Only the first conveyor is read; any further conveyors are ignored.
            var conveyorConfig = conveyors.FirstOrDefault();

            // With no conveyor or no ranges, nothing is mapped and the object keeps its default
            // values.
            if (conveyorConfig?.Ranges != null)
            {
                this.Configuration = awiConfigWeighing.ConfigurationName;

                // A class name that is not a DeviceClass member becomes an empty string instead of
                // failing.
                this.Class = Enum.TryParse(awiConfigWeighing.Class.Name, out DeviceClass dclass) ? dclass.ToString() : string.Empty;
                this.UnitOfMeasure = awiConfigWeighing.Mass.Name;
                // Range 0 is read by index, so an empty Ranges array throws here even though the
                // array itself is not null.
                this.Capacity1 = conveyorConfig.Ranges[0].Capacity;
                // Ranges 2 to 4 are optional; when fewer ranges exist, ElementAtOrDefault gives
                // null and the property stays null. For example, two ranges fill Capacity1 and
                // Capacity2 and leave Capacity3 and Capacity4 null.
                this.Capacity2 = conveyorConfig.Ranges.ElementAtOrDefault(1)?.Capacity;
                this.Capacity3 = conveyorConfig.Ranges.ElementAtOrDefault(2)?.Capacity;
                this.Capacity4 = conveyorConfig.Ranges.ElementAtOrDefault(3)?.Capacity;
                this.D1 = conveyorConfig.Ranges[0].D;
                this.D2 = conveyorConfig.Ranges.ElementAtOrDefault(1)?.D;
                this.D3 = conveyorConfig.Ranges.ElementAtOrDefault(2)?.D;
                this.D4 = conveyorConfig.Ranges.ElementAtOrDefault(3)?.D;
                this.E1 = conveyorConfig.Ranges[0]?.E;
                this.E2 = conveyorConfig.Ranges.ElementAtOrDefault(1)?.E;
                this.E3 = conveyorConfig.Ranges.ElementAtOrDefault(2)?.E;
                this.E4 = conveyorConfig.Ranges.ElementAtOrDefault(3)?.E;

                var rt = Proxy.Current.Factory.CreateProxy<IRangeTypeProcess>().Call(x => 
                {

                    // construct the InstrumentType object
                    var instrumentType = new MockInstrumentType();
                    // Each enum member maps to the code of the same name, and any other value
                    // falls back to "SR".
                    switch (conveyorConfig.InstrumentType)
                    {
                        case PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.SingleRange:
                            instrumentType.Code = "SR"; break;
                        case PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.MultipleRange:
                            instrumentType.Code = "MR"; break;
                        case PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.MultiInterval:
                            instrumentType.Code = "MI"; break;
                        case PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.WindowComparator:
                            instrumentType.Code = "WR"; break;
                        default:
                            instrumentType.Code = "SR"; break;
                    }
                    this.InstrumentType = instrumentType.Code;

                    // we need to use the IDeviceAutomaticWeighingConfiguration's configuration to get the range type
                    // since we cannot use the AWI service because it requires Engine
                    return x.GetRangeTypeByInstrumentType(instrumentType, conveyorConfig.Ranges.Length);
                });
                // If no range type matches the instrument type and the range count, RangeType is
                // null.
                this.RangeType = rt?.Name;
                // Ranges is the number of conveyor ranges even when no range type was found.
                this.Ranges = conveyorConfig.Ranges.Length;
            }
        }

        /// <summary>
        /// Create a new instance of the DeviceConfigurationWeighing class from a device configuration object
        /// </summary>
        /// <param name="dwc">the device configuration</param>
        public DeviceConfigurationWeighing(IDeviceWeighingConfiguration dwc)
        {
            // A null configuration leaves every property at its default.
            if (null == dwc)
            {
                return;
            }
            this.Configuration = dwc.Name;
            this.Capacity1 = dwc.Capacity1;
            this.Capacity2 = dwc.Capacity2;
            this.Capacity3 = dwc.Capacity3;
            this.Capacity4 = dwc.Capacity4;
            this.D1 = dwc.D1;
            this.D2 = dwc.D2;
            this.D3 = dwc.D3;
            this.D4 = dwc.D4;
            this.E1 = dwc.E1;
            this.E2 = dwc.E2;
            this.E3 = dwc.E3;
            this.E4 = dwc.E4;
            // Each related entity is optional; a missing one leaves the matching string null, not
            // empty.
            if (null != dwc.RangeType)
            {
                this.RangeType = dwc.RangeType.Name;
            }

            if (null != dwc.InstrumentType)
            {
                this.InstrumentType = dwc.InstrumentType.Code;
            }

            this.Ranges = dwc.Ranges;

            if (null != dwc.Class)
            {
                this.Class = dwc.Class.Name;
            }
            if (null != dwc.UnitOfMeasure)
            {
                this.UnitOfMeasure = dwc.UnitOfMeasure.Name;
            }
            this.CellId = dwc.CellId;
        }
        #endregion

        /// <summary>
        /// A mock implementation of the IInstrumentType interface to support the deprecated methods in IDeviceAutomaticWeighingConfiguration
        /// </summary>
        public class MockInstrumentType : IInstrumentType
        {
            /// <summary>
            /// A string representing the combination of Engine or AWI + Device Model Instrument Type
            /// </summary>
            /// <example>SR</example>
            public string Code { get; set; }

            public string Description { get; set; }

            /// <summary>
            /// Reading EntityId always throws, so this type only works where just Code is used.
            /// </summary>
            public Identifier<IInstrumentType> EntityId { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            public ValidationResult Validate()
            {
                // Validation always returns a new, empty result.
                return new ValidationResult();
            }
        }

        #region deprecated fields
        /// <summary>
        /// Gets or sets the name for the device element
        /// </summary>
        /// <example>NVF3</example>
        [DataMember]
        public String Configuration { get; set; }

        /// <summary>
        /// Gets or sets the device capacity(first range)
        /// </summary>
        /// <example>350.0000 g</example>
        [DataMember]
        public decimal Capacity1 { get; set; }

        /// <summary>
        /// Gets or sets the device capacity(second range)
        /// </summary>
        /// <example>1.0000 kg</example>
        [DataMember]
        public decimal? Capacity2 { get; set; }

        /// <summary>
        /// Gets or sets the device capacity(third range)
        /// </summary>
        /// <example>1.0000 kg</example>
        [DataMember]
        public decimal? Capacity3 { get; set; }

        /// <summary>
        /// Gets or sets the device capacity(fourth range)
        /// </summary>
        /// <example>1.0000 kg</example>
        [DataMember]
        public decimal? Capacity4 { get; set; }

        /// <summary>
        /// Gets or sets the d value(first range)
        /// </summary>
        /// <example>0.0001 g</example>
        [DataMember]
        public decimal D1 { get; set; }

        /// <summary>
        /// Gets or sets the d value(second range)
        /// </summary>
        /// <example>0.01 g</example>
        [DataMember]
        public decimal? D2 { get; set; }

        /// <summary>
        /// Gets or sets the d value(third range)
        /// </summary>
        /// <example>0.1 g</example>
        [DataMember]
        public decimal? D3 { get; set; }

        /// <summary>
        /// Gets or sets the d value(fourth range)
        /// </summary>
        /// <example>0.1 g</example>
        [DataMember]
        public decimal? D4 { get; set; }

        /// <summary>
        /// Gets or sets the e value(first range)
        /// </summary>
        /// <example>0.0001 g</example>
        [DataMember]
        public decimal? E1 { get; set; }

        /// <summary>
        /// Gets or sets the e value(second range)
        /// </summary>
        /// <example>0.001 g</example>
        [DataMember]
        public decimal? E2 { get; set; }

        /// <summary>
        /// Gets or sets the e value(third range)
        /// </summary>
        /// <example>0.01 g</example>
        [DataMember]
        public decimal? E3 { get; set; }

        /// <summary>
        /// Gets or sets the e value(fourth range)
        /// </summary>
        /// <example>0.01 g</example>
        [DataMember]
        public decimal? E4 { get; set; }

        /// <summary>
        /// Range Type is still stupported but has been supersceeded by InstrumentType and Ranges
        /// </summary>
        [DataMember, Obsolete("Range Type is still stupported but has been supersceeded by InstrumentType and Ranges")]
        public String RangeType { get; set; }

        /// <summary>
        /// Gets or sets the Device Weighing Class
        /// </summary>
        /// <example>Class I</example>
        [DataMember]
        public String Class { get; set; }

        /// <summary>
        /// Gets or sets the Mass Unit Of Measure
        /// </summary>
        /// <example>Gram</example>
        [DataMember]
        public String UnitOfMeasure { get; set; }

        /// <summary>
        /// Gets or sets the Cell Id of the device
        /// </summary>
        /// <example>D619747882</example>
        [DataMember]
        public String CellId { get; set; }

        /// <summary>
        /// Gets or sets the InstrumentType of the device identifying the class of device it is. For weighing devices it is SR MR or WR.
        /// </summary>
        /// <example>SR</example>
        [DataMember]
        public String InstrumentType { get; set; }

        /// <summary>
        /// Gets or sets the number of ranges for this device
        /// </summary>
        /// <example>1</example>
        [DataMember]
        public Int32 Ranges { get; set; }

        #endregion

    }
}
