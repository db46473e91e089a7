using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Service Model for weighing configurations
    /// </summary>
    [DataContract]
    public class ConfigurationWeighing
    {
        /// <summary>
        /// Configuration Unique ID
        /// </summary>
        [DataMember]
        public int ConfigurationId;

        /// <summary>
        /// Configuration text
        /// </summary>
        [DataMember]
        public string Configuration = "";

        /// <summary>
        /// Capacity 1
        /// </summary>
        [DataMember]
        public decimal Capacity1;

        /// <summary>
        /// Capacity 2
        /// </summary>
        [DataMember]
        public decimal? Capacity2;

        /// <summary>
        /// Capacity 3
        /// </summary>
        [DataMember]
        public decimal? Capacity3;

        /// <summary>
        /// Capacity 4
        /// </summary>
        [DataMember]
        public decimal? Capacity4;

        /// <summary>
        /// Division 1
        /// </summary>
        [DataMember]
        public decimal D1;

        /// <summary>
        /// Division 2
        /// </summary>
        [DataMember]
        public decimal? D2;

        /// <summary>
        /// Division 3
        /// </summary>
        [DataMember]
        public decimal? D3;

        /// <summary>
        /// Division 4
        /// </summary>
        [DataMember]
        public decimal? D4;

        /// <summary>
        /// Verification division 1
        /// </summary>
        [DataMember]
        public decimal? E1;

        /// <summary>
        /// Verification division 2
        /// </summary>
        [DataMember]
        public decimal? E2;

        /// <summary>
        /// Verification division 3
        /// </summary>
        [DataMember]
        public decimal? E3;

        /// <summary>
        /// Verification division 4
        /// </summary>
        [DataMember]
        public decimal? E4;

        /// <summary>
        /// Range type method
        /// </summary>
        [DataMember]
        public string RangeType = "";

        /// <summary>
        /// Weighing Pan Technology
        /// </summary>
        [DataMember]
        public int? WeighingPanTechnology { get; set; }

        /// <summary>
        /// Weighing class
        /// </summary>
        [DataMember]
        public string Class = "";

        /// <summary>
        /// Unit of measure
        /// </summary>
        [DataMember]
        public string UnitOfMeasure = "";

        /// <summary>
        /// Data has changed
        /// </summary>
        [DataMember]
        public bool DataHasChanged;

        /// <summary>
        /// Is new record
        /// </summary>
        [DataMember]
        public bool DataIsNew;

        /// <summary>
        /// Custom Configuration
        /// </summary>
        [DataMember]
        public bool CustomConfiguration;

        /// <summary>
        /// Sensitivity indexed by capacities
        /// </summary>
        [DataMember]
        public Sensitivity Sensitivity;

        /// <summary>
        /// Eccentricity indexed by capacities
        /// </summary>
        [DataMember]
        public Eccentricity Eccentricity;

        /// <summary>
        /// Temperature tolerance indexed by capacities
        /// </summary>
        [DataMember]
        public TemperatureTolerance TemperatureTolerance;

        /// <summary>
        /// Repeatability indexed by capacities
        /// </summary>
        [DataMember]
        public Repeatability Repeatability;

        /// <summary>
        /// Linearity indexed by capacities
        /// </summary>
        [DataMember]
        public Linearity Linearity;

        /// <summary>
        /// Temeprature indexed by capacities
        /// </summary>
        [DataMember]
        public List<Temperature> TemperatureList;


        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigurationWeighing()
        {
        }
        
        /// <summary>
        /// Constructor, which initializes the fields of the weighing configuration
        /// </summary>
        /// <param name="modelWeighingConfiguration"></param>
        internal ConfigurationWeighing(IModelWeighingConfiguration modelWeighingConfiguration)
        {
            // A null source leaves every field at its default: ConfigurationId 0, empty strings,
            // DataIsNew false and all tolerance sets null.
            if (modelWeighingConfiguration == null)
                return;

            // The entity ID is cast to int without a range check; an ID above Int32.MaxValue would
            // be truncated or throw, depending on the checked context.
            ConfigurationId = (int)modelWeighingConfiguration.EntityId.Id;
            Configuration = modelWeighingConfiguration.Name;
            Capacity1 = modelWeighingConfiguration.Capacity1;
            Capacity2 = modelWeighingConfiguration.Capacity2;
            Capacity3 = modelWeighingConfiguration.Capacity3;
            Capacity4 = modelWeighingConfiguration.Capacity4;
            D1 = modelWeighingConfiguration.D1;
            D2 = modelWeighingConfiguration.D2;
            D3 = modelWeighingConfiguration.D3;
            D4 = modelWeighingConfiguration.D4;
            E1 = modelWeighingConfiguration.E1;
            E2 = modelWeighingConfiguration.E2;
            E3 = modelWeighingConfiguration.E3;
            E4 = modelWeighingConfiguration.E4;
            // RangeType is dereferenced without a null check, unlike Class and UnitOfMeasure
            // below, so a configuration with no range type throws here.
            RangeType = modelWeighingConfiguration.RangeType.Name;
            WeighingPanTechnology = modelWeighingConfiguration.WeighingPanTechnology;
            // A missing class or unit becomes an empty string, so the serialized fields are never
            // null on this path.
            Class = (modelWeighingConfiguration.Class != null ? modelWeighingConfiguration.Class.Name : string.Empty);
            UnitOfMeasure = (modelWeighingConfiguration.UnitOfMeasure != null ? modelWeighingConfiguration.UnitOfMeasure.Name : string.Empty);
            // Objects built from server data are always marked as existing records; only the
            // parameterless constructor leaves the flag for the caller to set.
            DataIsNew = false;
            CustomConfiguration = modelWeighingConfiguration.CustomConfiguration;
            // Each tolerance set is loaded by the configuration ID, so building one configuration
            // makes six further lookups; a list of N configurations costs 6×N extra calls, e.g. 10
            // configurations give 60.
            this.Sensitivity = Sensitivity.Get((int)modelWeighingConfiguration.EntityId.Id);
            this.Eccentricity = Eccentricity.Get((int)modelWeighingConfiguration.EntityId.Id);
            this.TemperatureTolerance = TemperatureTolerance.Get((int)modelWeighingConfiguration.EntityId.Id);
            this.Repeatability = Repeatability.Get((int)modelWeighingConfiguration.EntityId.Id);
            this.Linearity = Linearity.Get((int)modelWeighingConfiguration.EntityId.Id);
            this.TemperatureList = Temperature.Get((int)modelWeighingConfiguration.EntityId.Id);
        }

        /// <summary>
        /// Get configuration list of all configurations associated to a model name and manufacturer name
        /// </summary>
        /// <param name="modelName">Name of the model</param>
        /// <param name="manufacturer">Name of the manufacturer</param>
        /// <returns>List of configurations for the given model name</returns>
        static internal List<ConfigurationWeighing> GetConfigurationsByModelName(string modelName, string manufacturer)
        {
            var proxyOpenClose = DSMUtilities.Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                // The session is opened through its own proxy and must be open before the
                // configuration process is called; the same proxy instance is kept so that
                // CloseSession goes to the same session.
                proxyOpenClose.Call(x => x.OpenSession());

                //Get configurations from server
                return DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>()
                        .Call(x => x.GetModelWeighingConfigurationsByModelNameAndManufacturer(modelName, manufacturer)).Select(x => new ConfigurationWeighing(x)).ToList();
            }
            finally
            {
                // CloseSession runs even when OpenSession or the fetch throws, so a session is
                // never left open on the server; if OpenSession itself failed, this call may throw
                // too and replace the original exception.
                proxyOpenClose.Call(x => x.CloseSession());
            }
        }

        /// <summary>
        /// Get configuration list of all configurations associated to a model name and configuration item
        /// </summary>
        /// <param name="modelName">Name of the model</param>
        /// <param name="configuration">Name of the model configuration</param>
        /// <param name="manufacturer">Name of the manufacturer</param>
        /// <returns>List of configurations for the given model name and item name</returns>
        static internal List<ConfigurationWeighing> GetConfigurations(string modelName, string configuration, string manufacturer)
        {
            var proxyOpenClose = DSMUtilities.Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                // Same open/fetch/close order as GetConfigurationsByModelName; the filter here
                // also takes the configuration name.
                proxyOpenClose.Call(x => x.OpenSession());

                //Get configurations from server
                return DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>()
                        .Call(x => x.GetModelWeighingConfigurationsByModelNameConfigurationAndManufacturer(modelName, configuration, manufacturer)).Select(x => new ConfigurationWeighing(x)).ToList();
            }
            finally
            {
                // Closing in finally keeps the session bounded to this single query, whether it
                // returns or throws.
                proxyOpenClose.Call(x => x.CloseSession());
            }
        }

        /// <summary>
        /// Model Configurations cannot be updated from the client
        /// </summary>
        /// <param name="modelName"></param>
        /// <param name="manufacturer"></param>
        [Obsolete("Model Configurations cannot be updated from the client")]
        internal void AddUpdate(string modelName, string manufacturer)
        {
            // Forwards with createdLocally false; the target has an empty body, so no data is sent
            // to the server.
            AddUpdate(modelName, manufacturer, false);
        }

        /// <summary>
        /// Model Configurations cannot be updated from the client
        /// </summary>
        /// <param name="modelName"></param>
        /// <param name="manufacturer"></param>
        /// <param name="createdLocally"></param>
        [Obsolete("Model Configurations cannot be updated from the client")]
        internal void AddUpdate(string modelName, string manufacturer, bool createdLocally)
        {

        }

        /// <summary>
        /// Model Configurations cannot be updated from the client
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="modelName"></param>
        /// <param name="manufacturer"></param>
        /// <param name="dataHasChanged"></param>
        [Obsolete("Model Configurations cannot be updated from the client")]
        static public void UpdateChangedFlag(string configuration, string modelName, string manufacturer, bool dataHasChanged)
        {

        }
    }
}
