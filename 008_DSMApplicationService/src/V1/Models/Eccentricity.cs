/*
 * Maps the eccentricity of a weighing configuration into a serializable data contract: Get asks
 * the eccentricity process for the entity of a configuration id and wraps it, while AddUpdate
 * takes an id but changes nothing.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using DSMUtilities;
using System;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Eccentrcity configuration
    /// </summary>
    [DataContract]
    public class Eccentricity
    {

        #region Constructors

        /// <summary>
        /// Create a new instance of the Eccentricity class
        /// </summary>
        public Eccentricity()
        {
            PlatterShape = "";
        }

        internal Eccentricity(IEccentricity eccentricity)
        {
            ReferenceWeight = eccentricity.ReferenceWeight;
            Tolerance = eccentricity.Tolerance;
            // Reads the shape's Name, so the entity must carry a non-null PlatterShape.
            PlatterShape = eccentricity.PlatterShape.Name;
            EccMethode = eccentricity.EccMethode;
        }

        #endregion

        #region Public Static Methods
        internal static Eccentricity Get(Int32 configurationId)
        {
            // The int id is wrapped in an Identifier typed to IModelWeighingConfiguration, the key
            // type this process lookup takes.
            var eccentricity = Proxy.Current.Factory.CreateProxy<IEccentricityProcess>()
                .Call(x => x.GetEccentricityByConfiguration(new VALTEMEX.Core.Identifier<IModelWeighingConfiguration>(configurationId)));

            // Callers get null rather than an empty Eccentricity when the configuration has no
            // eccentricity record.
            if (null == eccentricity)
            {
                return null;
            }

            return new Eccentricity(eccentricity);
        }

        #endregion

        /// <summary>
        /// The body is empty, so a call leaves stored data unchanged.
        /// </summary>
        [Obsolete("Model Configurations cannot be updated from the client")]
        internal void AddUpdate(Int32 configurationId)
        {

        }

        [DataMember]
        public decimal ReferenceWeight { get; set; }
        [DataMember]
        public decimal Tolerance { get; set; }
        [DataMember]
        public string PlatterShape { get; set; }
        [DataMember]
        public Int32? EccMethode { get; set; }
    }
}
