/*
 * Read-only contract for the linearity settings of one model weighing configuration: reference
 * weight, tolerance, maximum capacity, increment and an absolute flag. Get fetches them through
 * the linearity process and copies them into a new object.
 */
using System;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class Linearity
    {
        #region [[ PROPERTIIES ]]

        [DataMember]
        public decimal  ReferenceWeight { get; set; }

        [DataMember]
        public decimal Tolerance { get; set; }

        [DataMember]
        public decimal MaxCap { get; set; }

        [DataMember]
        public decimal Increment { get; set; }

        [DataMember]
        public bool Absolute { get; set; }

        #endregion


        #region [[ CONSTRUCTORS ]]

        public Linearity() { }

        /// <summary>
        /// Assumes a non-null source; Get only calls it after checking the result.
        /// </summary>
        internal Linearity(ILinearity linearity)
        {
            ReferenceWeight = linearity.ReferenceWeight;
            Tolerance = linearity.Tolerance;
            MaxCap = linearity.MaxCap;
            Increment = linearity.Increment;
            Absolute = linearity.Absolute;
        }

        #endregion

        #region [[ FUNCTIONS ]]

        internal static Linearity Get(int configurationId)
        {
            // The int configuration id is wrapped in a typed identifier for the model weighing
            // configuration.
            var result = Proxy.Current.Factory.CreateProxy<ILinearityProcess>().Call(x => x.GetLinearityByConfiguration(new Identifier<IModelWeighingConfiguration>(configurationId)));

            // A configuration with no linearity yields null rather than an object of zeros, so
            // callers must handle null.
            if (result == null)
                return null;

            return new Linearity(result);
        }

        [Obsolete("Model Configurations cannot be updated from the client")]
        internal void AddUpdate(int configurationId)
        {
        }

        #endregion
    }
}
