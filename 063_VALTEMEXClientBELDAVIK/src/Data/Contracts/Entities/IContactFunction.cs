using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an ContactFunction object must implement.
    /// </summary>
    public interface IContactFunction : IEntity<IContactFunction>
    {
        /// <summary>
        /// Gets or sets the function code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the function description.
        /// </summary>
        string Description { get; set; }
    }
}
