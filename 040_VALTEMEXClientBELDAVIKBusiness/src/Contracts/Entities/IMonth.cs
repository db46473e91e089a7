namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Month interface.
    /// </summary>
    public interface IMonth : IEntity<IMonth>, IValidate
    {
        /// <summary>
        /// Gets or sets month code.
        /// </summary>
        string Code
        {
            // Month code; Description holds the readable name.
            get; set;
        }

        /// <summary>
        /// Gets or sets month description.
        /// </summary>
        string Description
        {
            get; set;
        }
    }
}
