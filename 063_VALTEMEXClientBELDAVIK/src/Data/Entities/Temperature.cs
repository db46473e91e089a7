/*
 * Holds one temperature step for a model weighing configuration: its order, a time interval, a
 * target temperature and the tolerances above and below, read in a unit of measure.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Temperature : DataEntityBase<ITemperature>, ITemperature
    {
        #region Properties Implementation
        public virtual IModelWeighingConfiguration Configuration
        {
            get;
            set;
        }


        /// <summary>
        /// Reads 0 until set, so steps that are not given an order share the same position.
        /// </summary>
        public virtual long Order
        {
            get;
            set;
        }


        public virtual long TimeInterval
        {
            get;
            set;
        }


        /// <summary>
        /// The target and both tolerances are longs, so a fractional value such as 0.5 cannot be
        /// stored; they are read in UnitOfMeasure.
        /// </summary>
        public virtual long TargetTemp
        {
            get;
            set;
        }


        public virtual long ToleranceAbove
        {
            get;
            set;
        }


        public virtual long ToleranceBelow
        {
            get;
            set;
        }


        public virtual ITemperatureUnitOfMeasure UnitOfMeasure
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Temperature() { }
        #endregion
    }
}
