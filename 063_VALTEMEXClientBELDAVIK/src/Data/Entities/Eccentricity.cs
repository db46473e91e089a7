/*
 * Holds the eccentricity test settings of one model weighing configuration: a reference weight, a
 * tolerance, the platter shape and an optional method number.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Eccentricity : DataEntityBase<IEccentricity>, IEccentricity
    {
        #region Properties Implementation
        public virtual IModelWeighingConfiguration Configuration
        {
            get;
            set;
        }


        /// <summary>
        /// Decimal, so weights keep exact decimal digits; this and Tolerance both read 0 until set.
        /// </summary>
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


        public virtual IPlatterShape PlatterShape
        {
            get;
            set;
        }


        /// <summary>
        /// Nullable, so an unset method reads null rather than 0, unlike the non-nullable fields
        /// above.
        /// </summary>
        public virtual int? EccMethode
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Eccentricity() { }
        #endregion
    }
}
