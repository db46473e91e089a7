/*
 * Holds the sensitivity test settings of one model weighing configuration: reference weight,
 * drift, tolerance, weight class, the drift's unit of measure and an optional method number.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Sensitivity : DataEntityBase<ISensitivity>, ISensitivity
    {
        #region Properties Implementation
        public virtual IModelWeighingConfiguration Configuration
        {
            get;
            set;
        }


        public virtual decimal ReferenceWeight
        {
            get;
            set;
        }


        /// <summary>
        /// The drift is a bare decimal whose unit is kept separately in
        /// SensitivityDriftUnitOfMeasure, so the number must be read together with that unit.
        /// </summary>
        public virtual decimal SensitivityDrift
        {
            get;
            set;
        }


        public virtual decimal Tolerance
        {
            get;
            set;
        }


        /// <summary>
        /// A string rather than a reference, so nothing here checks it against the name constants
        /// in Class.
        /// </summary>
        public virtual string WeightClass
        {
            get;
            set;
        }


        public virtual ISensitivityDriftUnitOfMeasure SensitivityDriftUnitOfMeasure { get; set; }


        /// <summary>
        /// Nullable; it reads null when no method number is set.
        /// </summary>
        public virtual int? SensMethode
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        public Sensitivity()
        {
        }
        #endregion
    }
}
