/*
 * Carries a weighing configuration's repeatability settings across the service boundary as a data
 * contract. Get asks the repeatability process, through a proxy, for the entry tied to a
 * configuration id. The internal constructor then copies every member of the returned entity one
 * to one into the contract. ReferenceWeight, Tolerance and Points are required values. Every other
 * member is nullable and passes null through unchanged. Nothing in the class writes data back.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using System.Runtime.Serialization;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Only members marked DataMember are serialized, so a new property needs the attribute and
    /// also a matching line in the mapping constructor.
    /// </summary>
    [DataContract]
    public class Repeatability
    {
        [DataMember]
        public decimal ReferenceWeight { get; set; }
        [DataMember]
        public decimal Tolerance { get; set; }
        [DataMember]
        public int Points { get; set; }
        /// <summary>
        /// The FineRange members form a second set of reference, tolerance and method values beside
        /// the plain ones. Each is copied on its own, so one set can be null while the other is
        /// filled.
        /// </summary>
        [DataMember]
        public decimal? RepRefWtValueFineRange { get; set; }
        [DataMember]
        public decimal? RepTolWtValuePlusFineRange { get; set; }
        [DataMember]
        public decimal? RepTolWtValueMinusFineRange { get; set; }
        [DataMember]
        public decimal? RepAutoRefWtValue { get; set; }
        [DataMember]
        public decimal? RepAutoTolWtValuePlus { get; set; }
        [DataMember]
        public decimal? RepAutoTolWtValueMinus { get; set; }
        [DataMember]
        public int? RepAutoPoints { get; set; }
        [DataMember]
        public string RepAutoMethodChapter { get; set; }
        [DataMember]
        public string RepAutoMethodVersion { get; set; }
        [DataMember]
        public decimal? RepAutoRefWtValueFineRange { get; set; }
        [DataMember]
        public decimal? RepAutoTolWtValuePlusFineRange { get; set; }
        [DataMember]
        public decimal? RepAutoTolWtValueMinusFineRange { get; set; }
        [DataMember]
        public int? RepAutoPointsFineRange { get; set; }
        [DataMember]
        public string RepAutoMethodChapterFineRange { get; set; }
        [DataMember]
        public string RepAutoMethodVersionFineRange { get; set; }
        [DataMember]
        public decimal? Rep5ABARefWtValue { get; set; }
        [DataMember]
        public decimal? Rep5ABATolWtValuePlus { get; set; }
        [DataMember]
        public string Rep5ABAMethodChapter { get; set; }
        [DataMember]
        public string Rep5ABAMethodVersion { get; set; }
        [DataMember]
        public int? RepMethode { get; set; }
        [DataMember]
        public decimal? McStabilisationTimeValue { get; set; }

        /// <summary>
        /// Leaves every value at its default: zero for ReferenceWeight, Tolerance and Points, and
        /// null for all the rest.
        /// </summary>
        public Repeatability() { }

        /// <summary>
        /// Copies the entity member by member, so the argument must not be null because every line
        /// reads from it. Get ensures this by returning before construction when the lookup finds
        /// nothing.
        /// </summary>
        internal Repeatability(IRepeatability repeatability)
        {
            this.ReferenceWeight = repeatability.ReferenceWeight;
            this.Tolerance = repeatability.Tolerance;
            // Points is cast explicitly to fit the contract's int.
            this.Points = (int)repeatability.Points;
            this.RepRefWtValueFineRange = repeatability.RepRefWtValueFineRange;
            this.RepTolWtValuePlusFineRange = repeatability.RepTolWtValuePlusFineRange;
            this.RepTolWtValueMinusFineRange = repeatability.RepTolWtValueMinusFineRange;
            this.RepAutoRefWtValue = repeatability.RepAutoRefWtValue;
            this.RepAutoTolWtValuePlus = repeatability.RepAutoTolWtValuePlus;
            this.RepAutoTolWtValueMinus = repeatability.RepAutoTolWtValueMinus;
            this.RepAutoPoints = repeatability.RepAutoPoints;
            this.RepAutoMethodChapter = repeatability.RepAutoMethodChapter;
            this.RepAutoMethodVersion = repeatability.RepAutoMethodVersion;
            this.RepAutoRefWtValueFineRange = repeatability.RepAutoRefWtValueFineRange;
            this.RepAutoTolWtValuePlusFineRange = repeatability.RepAutoTolWtValuePlusFineRange;
            this.RepAutoTolWtValueMinusFineRange = repeatability.RepAutoTolWtValueMinusFineRange;
            this.RepAutoPointsFineRange = repeatability.RepAutoPointsFineRange;
            this.RepAutoMethodChapterFineRange = repeatability.RepAutoMethodChapterFineRange;
            this.RepAutoMethodVersionFineRange = repeatability.RepAutoMethodVersionFineRange;
            this.Rep5ABARefWtValue = repeatability.Rep5ABARefWtValue;
            this.Rep5ABATolWtValuePlus = repeatability.Rep5ABATolWtValuePlus;
            this.Rep5ABAMethodChapter = repeatability.Rep5ABAMethodChapter;
            this.Rep5ABAMethodVersion = repeatability.Rep5ABAMethodVersion;
            this.RepMethode = repeatability.RepMethode;
            this.McStabilisationTimeValue= repeatability.McStabilisationTimeValue;
        }

        /// <summary>
        /// Returns null rather than an empty contract when the configuration has no repeatability,
        /// so callers must check the result. The plain id is wrapped in a typed Identifier for the
        /// process call.
        /// </summary>
        internal static Repeatability Get(int configurationId)
        {
            var repeatability = Proxy.Current.Factory.CreateProxy<IRepeatabilityProcess>()
                .Call(x => x.GetRepeatabilityByConfiguration(new Identifier<IModelWeighingConfiguration>(configurationId)));

            if (repeatability == null)
                return null;
            return new Repeatability(repeatability);
        }

        [System.Obsolete("Model Configurations cannot be updated from the client")]
        internal void AddUpdate(int configurationId)
        {
            // do nothing
        }
    }
}
