namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Gender interface.
    /// </summary>
    public interface IGender : IEntity<IGender>, IValidate
    {
        /// <summary>
        /// Gets or sets gender code.
        /// </summary>
        string Code
        {
            // Gender code; Description holds the readable text.
            get; set;
        }

        /// <summary>
        /// Gets or sets gender description.
        /// </summary>
        string Description
        {
            get; set;
        }
    }
}
