/*
 * Links one customer to one territory as a pair of references, and unlike most entities here it
 * also implements ISavable.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class CustomerTerritory : DataEntityBase<ICustomerTerritory>, ICustomerTerritory, ISavable
    {
        #region Properties Implementation
        /// <summary>
        /// Both references are null after construction, and nothing here requires either one to be
        /// filled.
        /// </summary>
        public virtual ITerritory Territory { get; set; }


        public virtual ICustomer Customer { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CustomerTerritory() { }
        #endregion
    }
}
