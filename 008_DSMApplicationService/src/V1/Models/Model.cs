/*
 * Exposes model data to service callers as a serializable contract, fetched through process
 * proxies from DSMUtilities.Proxy.Current.Factory. The static lookups either return plain name
 * lists or build Model instances through the private constructor. That constructor copies the
 * entity's fields and, on request, loads the model's weighing configurations with a second proxy
 * call. Lookups that fetch one model by name and manufacturer run between OpenSession and
 * CloseSession on an extended-session proxy, with CloseSession in a finally block. Members for
 * adding or updating are marked obsolete.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;
using DSM = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Service.V1.Models
{
    [System.Runtime.Serialization.DataContract]
    public class Model
    {
        [System.Runtime.Serialization.DataMember]
        public string ModelName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ProductHierarchy { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string MaterialDescription { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Manufacturer { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool SapDefined { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ModelType { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Family { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool DataHasChanged { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool DataIsNew { get; set; }

        /// <summary>
        /// As a plain field without DataMember, this list is not part of the data contract, so
        /// DataContractSerializer leaves it out. The initializer runs before either constructor
        /// body, so the list starts empty, never null.
        /// </summary>
        public List<ConfigurationWeighing> ConfigurationWeighings = new List<ConfigurationWeighing>();

        /// <summary>
        /// Blank strings rather than nulls for the text members; Family stays null and both flags
        /// stay false.
        /// </summary>
        public Model()
        {
            this.ModelName = "";
            this.ProductHierarchy = "";
            this.MaterialDescription = "";
            this.Manufacturer = "";
            this.ModelType = "";
        }

        /// <summary>
        /// When model is null this returns early, leaving every string null and the list empty,
        /// which differs from the public constructor's blank strings.
        /// </summary>
        private Model(DSM.IModel model, bool getConfigInfo)
        {
            if (model == null)
            {
                return;
            }

            this.ModelName = model.Name;
            this.ProductHierarchy = model.ProductHierarchy;
            this.MaterialDescription = model.MaterialDescription;
            this.Manufacturer = model.Manufacturer.Name;
            this.SapDefined = model.SAPDefined;
            this.ModelType = model.ModelType.Name;
            // Family is the only reference here tested for null; a model without one yields Family
            // = null.
            this.Family = model.Family == null? null : model.Family.Name;
            // A model with no ServerId counts as new: ServerId null gives true, ServerId 42 gives
            // false.
            this.DataIsNew = !model.ServerId.HasValue;

            if (getConfigInfo)
            {
                // Costs one more service call per constructed model, keyed by the model's
                // EntityId, and only when getConfigInfo is true.
                var mwcs = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>().Call(x => x.GetModelWeighingConfigurationsByModel(model.EntityId));
                this.ConfigurationWeighings = mwcs.Select(x => new ConfigurationWeighing(x)).ToList();
            }
        }

        /// <summary>
        /// Returns only the Name of each matching model, in the order the service returns them.
        /// </summary>
        internal static List<string> GetModelList(string modelType, string manufacturer)
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetModelsByModelTypeAndManufacturer(modelType, manufacturer)).Select(x => x.Name).ToList();
        }

        internal static List<string> GetModelListByGodot()
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetModelsByGodot()).Select(x => x.Name).ToList();
        }

        /// <summary>
        /// Returns null when no model matches the name and manufacturer; otherwise the model
        /// carries only the configurations whose name equals configuration.
        /// </summary>
        internal static Model GetModelWeighingConfiguration(string modelName, string configuration, string manufacturer)
        {
            var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            Model model;
            try
            {
                proxy.Call(x => x.OpenSession());


                var dataModel = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetModelByNameAndManufacturer(modelName, manufacturer));
                if (dataModel == null)
                {
                    // This return sits inside the try, so the finally block still closes the
                    // session.
                    return null;
                }

                model = new Model(dataModel, true);
                // The comparison is ordinal and case-sensitive: with configurations "A" and "B"
                // and configuration "A", the list keeps one entry, and "a" would keep none.
                model.ConfigurationWeighings = model.ConfigurationWeighings.Where(x => x.Configuration == configuration).ToList();
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }
            return model;
        }

        /// <summary>
        /// A missing model yields an empty list rather than null, so callers can enumerate the
        /// result directly.
        /// </summary>
        internal static List<ConfigurationWeighing> GetModelWeighingConfigurations(string modelName, string manufacturer)
        {
            var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                proxy.Call(x => x.OpenSession());

                var modelProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>();

                var model = modelProxy.Call(x => x.GetModelByNameAndManufacturer(modelName, manufacturer));
                if (model == null)
                {
                    return new List<ConfigurationWeighing>();
                }

                return DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>().Call(x => x.GetModelWeighingConfigurationsByModel(model.EntityId)).Select(x => new ConfigurationWeighing(x)).ToList();
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }
        }

        internal static Model GetModel(string modelName, string manufacturer)
        {
            var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                proxy.Call(x => x.OpenSession());
                var model = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetModelByNameAndManufacturer(modelName, manufacturer));
                // The session stays open while the constructor makes its configuration call, and
                // is closed only after that call returns.
                return model == null ? null : new Model(model, true);
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }
        }

        [Obsolete("Model Configurations cannot be updated from the client")]
        public void AddUpdate()
        {
            AddUpdate(false);
        }

        [Obsolete("Model Configurations cannot be updated from the client")]
        public void AddUpdate(bool createdLocally)
        {
            throw new NotImplementedException("Models can only be added through Technician Dashboard");
        }

        [Obsolete("Model Configurations cannot be updated from the client")]
        public static void AddUpdateConfiguration(ConfigurationWeighing config, string modelName, string manufacturerName)
        {
            throw new NotImplementedException("Model Weighing Configurations can only be added through Technician Dashboard");
        }

        /// <summary>
        /// Runs without opening a session and passes false, so each returned Model has an empty
        /// ConfigurationWeighings list.
        /// </summary>
        public static List<Model> GetChangedModels()
        {
            IProxy<IModelProcess> process = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>();
            return process.Call(x => x.GetChangedModels()).Select(x => new Model(x, false)).ToList();
        }

        [Obsolete("Model cannot be updated from the client")]
        public static void UpdateChangedFlag(string modelName)
        {
        }
    }
}
