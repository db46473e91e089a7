/*
 * Lookup entity holding only the name of a platter shape; Eccentricity refers to it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class PlatterShape : DataEntityBase<IPlatterShape>, IPlatterShape
    {
        #region Properties Implementation
        /// <summary>
        /// Null until assigned; no length or uniqueness rule is kept here.
        /// </summary>
        public virtual string Name { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PlatterShape() { }
        #endregion
    }
}
