using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the relationship between contact changes and contact functions in the system.
    /// </summary>
    public class ContactChange_Function : EntityBase<IContactChange_Function>, IContactChange_Function
    {
        #region IContactChange_Function Members

        /// <inheritdoc/>
        public IContactFunction Function { get; set; }

        /// <inheritdoc/>
        public IContactChange Change { get; set; }

        #endregion IContactChange_Function Members
    }
}
