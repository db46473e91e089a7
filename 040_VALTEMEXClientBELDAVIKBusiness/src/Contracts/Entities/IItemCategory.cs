namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Item Category interface.
    /// </summary>
    public interface IItemCategory : IEntity<IItemCategory>, IValidate
    {
        /// <summary>
        /// Gets or sets language code.
        /// </summary>
        string Code
        {
            // Despite the summary, this is the item category code.
            get; set;
        }

        /// <summary>
        /// Gets or sets language description.
        /// </summary>
        string Description
        {
            // Readable text for the category code.
            get; set;
        }

        /// <summary>
        /// Gets or sets boolean value specifying if item category is post paid.
        /// </summary>
        bool IsPostPaid
        {
            // Post-paid flag; false unless set.
            get; set;
        }
    }
}
