/*
 * Holds the three text keys of a model weighing configuration: the configuration name, model name
 * and manufacturer name. Get looks a configuration up by numeric id and copies those keys.
 */
using VALTEMEX.Core;
using DSM = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    [System.Runtime.Serialization.DataContract]
    public class ModelConfigurationWeighingKeyFields
    {
        [System.Runtime.Serialization.DataMember]
        public string Configuration { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ModelName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Manufacturer { get; set; }

        public ModelConfigurationWeighingKeyFields()
        {
            this.Configuration = "";
            this.ModelName = "";
            this.Manufacturer = "";
        }

        /// <summary>
        /// A null argument leaves all three keys null, not blank, since this constructor does not
        /// chain to the default one.
        /// </summary>
        public ModelConfigurationWeighingKeyFields(DSM.IModelWeighingConfiguration mwc)
        {
            if (mwc == null)
            {
                return;
            }

            this.Configuration = mwc.Name;
            this.ModelName = mwc.Model.Name;
            this.Manufacturer = mwc.Model.Manufacturer.Name;
        }

        internal static ModelConfigurationWeighingKeyFields Get(int configurationId)
        {
            // The int id is wrapped in an Identifier for the lookup; if the process returns null,
            // the result is an instance with null keys rather than null.
            return new ModelConfigurationWeighingKeyFields(Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>().Call(x => x.GetModelWeighingConfiguration(new Identifier<DSM.IModelWeighingConfiguration>(configurationId))));
        }
    }
}
