using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    /// <summary>
    /// NumberOfRanges gives how many weighing ranges this range type has.
    /// </summary>
    public class RangeType : DataEntityBase<IRangeType>, IRangeType
    {
        #region Properties Implementation
        public virtual string Name { get; set; }


        public virtual int NumberOfRanges { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RangeType() { }
        #endregion
    }
}
