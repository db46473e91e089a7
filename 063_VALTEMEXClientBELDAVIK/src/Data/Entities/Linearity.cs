/*
 * Holds the linearity test settings of one model weighing configuration: reference weight,
 * tolerance, maximum capacity, increment and an Absolute flag.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Linearity : DataEntityBase<ILinearity>, ILinearity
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


        public virtual decimal Tolerance
        {
            get;
            set;
        }


        /// <summary>
        /// MaxCap and Increment are plain decimals with no rule between them, so nothing here stops
        /// an increment larger than the capacity or a value of 0.
        /// </summary>
        public virtual decimal MaxCap
        {
            get;
            set;
        }


        public virtual decimal Increment
        {
            get;
            set;
        }


        /// <summary>
        /// A bool, so it reads false until set.
        /// </summary>
        public virtual bool Absolute
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Linearity() { }
        #endregion
    }
}
