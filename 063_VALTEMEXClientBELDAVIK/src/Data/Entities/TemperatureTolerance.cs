/*
 * Holds the temperature tolerance settings of one model weighing configuration: readability values
 * and a readability range, whole-number tolerances above and below with a unit, and a group of
 * MoisturecSmartCal values. The fixed fields are decimals or longs that read 0 when unset. The
 * MoisturecSmartCal fields are nullable doubles, so each one can stay unset on its own.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TemperatureTolerance : DataEntityBase<ITemperatureTolerance>, ITemperatureTolerance
    {
        #region Properties Implementation
        public virtual IModelWeighingConfiguration Configuration
        {
            get;
            set;
        }


        public virtual decimal MoistureReadability
        {
            get;
            set;
        }


        public virtual decimal ReadabilityTemperature
        {
            get;
            set;
        }


        /// <summary>
        /// From and To are separate decimals, and nothing here checks that From is not above To.
        /// </summary>
        public virtual decimal ReadabilityRangeFrom
        {
            get;
            set;
        }


        public virtual decimal ReadabilityRangeTo
        {
            get;
            set;
        }


        /// <summary>
        /// Longs, unlike the decimal readability fields, so fractional tolerances cannot be stored;
        /// they are read in UnitOfMeasure.
        /// </summary>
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


        /// <summary>
        /// The MoisturecSmartCal values are doubles rather than decimals, so decimal fractions are
        /// held only approximately. Combining them with the decimal fields above needs an explicit
        /// cast in either direction.
        /// </summary>
        public virtual double? MoisturecSmartCalReadabilityValue
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTestTempValue
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTestTimeValue
        {
            get;
            set;
        }


        /// <summary>
        /// Test70, Test100, Test130 and Test160 each repeat the same three properties: a value, a
        /// plus tolerance and a minus tolerance. Each reads null when unset.
        /// </summary>
        public virtual double? MoisturecSmartCalTest70Value
        {
            get;
            set;
        }


        /// <summary>
        /// The plus and minus tolerances are stored separately, so they can differ, and nothing
        /// here requires either one to be positive.
        /// </summary>
        public virtual double? MoisturecSmartCalTest70TolValuePlus
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest70TolValueMinus
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest100Value
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest100TolValuePlus
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest100TolValueMinus
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest130Value
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest130TolValuePlus
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest130TolValueMinus
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest160Value
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest160TolValuePlus
        {
            get;
            set;
        }


        public virtual double? MoisturecSmartCalTest160TolValueMinus
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public TemperatureTolerance() { }
        #endregion
    }
}
