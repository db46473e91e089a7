/*
 * Carries a weighing configuration's sensitivity settings as a data contract. Get fetches the
 * entity for a configuration id through the sensitivity process proxy and returns null when none
 * exists. Otherwise the internal constructor copies the entity, flattening the drift
 * unit-of-measure entity to its Name.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using System.Runtime.Serialization;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class Sensitivity
    {
        [DataMember]
        public decimal ReferenceWeight { get; set; }
        [DataMember]
        public decimal Tolerance { get; set; }
        [DataMember]
        public string WeightClass { get; set; }
        [DataMember]
        public decimal SensitivityDrift { get; set; }
        [DataMember]
        public string SensitivityDriftUnitOfMeasure { get; set; }

        [DataMember]
        public int? SensMethode { get; set; }

        /// <summary>
        /// WeightClass starts as an empty string rather than null on this path. The mapping
        /// constructor copies whatever the entity holds, null included.
        /// </summary>
        public Sensitivity()
        {
            this.WeightClass = "";
        }

        internal Sensitivity(ISensitivity sensitivity)
        {
            this.ReferenceWeight = sensitivity.ReferenceWeight;
            this.Tolerance = sensitivity.Tolerance;
            this.WeightClass = sensitivity.WeightClass;
            this.SensitivityDrift = sensitivity.SensitivityDrift;
            // A missing unit gives null instead of an exception. Otherwise only the unit's name
            // crosses the boundary.
            this.SensitivityDriftUnitOfMeasure = sensitivity.SensitivityDriftUnitOfMeasure == null ? null : sensitivity.SensitivityDriftUnitOfMeasure.Name;
            this.SensMethode = sensitivity.SensMethode;
        }

        internal static Sensitivity Get(int configurationId)
        {
            var sensitivity = Proxy.Current.Factory.CreateProxy<ISensitivityProcess>()
                .Call(x => x.GetSensitivityByConfiguration(new Identifier<IModelWeighingConfiguration>(configurationId)));

            if (sensitivity == null)
                return null;
            return new Sensitivity(sensitivity);
        }

        [System.Obsolete("Model Configurations cannot be updated from the client")]
        internal void AddUpdate(int configurationId)
        {
            // do nothing
        }
    }
}
