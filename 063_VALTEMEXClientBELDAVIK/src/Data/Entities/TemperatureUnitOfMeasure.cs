/*
 * Lookup entity holding only the name of a temperature unit; Temperature and TemperatureTolerance
 * refer to it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TemperatureUnitOfMeasure : DataEntityBase<ITemperatureUnitOfMeasure>, ITemperatureUnitOfMeasure
    {
        #region Properties Implementation
        /// <summary>
        /// Null until set; no unit names are fixed here.
        /// </summary>
        public virtual string Name { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public TemperatureUnitOfMeasure() { }
        #endregion
    }
}
