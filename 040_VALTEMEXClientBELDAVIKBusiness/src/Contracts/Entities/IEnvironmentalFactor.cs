namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Environmental factor interface.
    /// </summary>
    public interface IEnvironmentalFactor : IEntity<IEnvironmentalFactor>
    {
        /// <summary>
        /// Gets or sets code.
        /// </summary>
        string Code
        {
            get; set;
        }
    }
}
