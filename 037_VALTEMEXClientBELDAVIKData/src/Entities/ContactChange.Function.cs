namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;


    /// <summary>
    /// This entity is used to present any <see cref="IContactFunction"/> changes
    /// (for example added or removed, sold etc..)
    /// </summary>
    public class ContactChange_Function : DataEntityBase<IContactChange_Function>, IContactChange_Function
    {
        /// <summary>
        /// Gets or sets the function.
        /// </summary>
        /// <value>
        /// The function.
        /// </value>
        public virtual IContactFunction Function { get; set; }

        /// <summary>
        /// Gets or sets the parent change.
        /// </summary>
        /// <value>
        /// The change.
        /// </value>
        public virtual IContactChange Change { get; set; }
    }
}
