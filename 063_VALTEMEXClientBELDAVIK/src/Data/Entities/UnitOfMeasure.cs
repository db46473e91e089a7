/*
 * Lookup entity holding only a unit name, kept as a separate type from the temperature and drift
 * unit entities.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class UnitOfMeasure : DataEntityBase<IUnitOfMeasure>, IUnitOfMeasure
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
        public UnitOfMeasure() { }
        #endregion
    }
}
