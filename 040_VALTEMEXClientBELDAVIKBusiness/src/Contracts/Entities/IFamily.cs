namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface of scale's family state.
    /// </summary>
    public interface IFamily : IEntity<IFamily>, ICacheable
    {
        /// <summary>
        /// Gets or sets family name.
        /// </summary>
        string Name
        {
            // Family name; a cacheable lookup.
            get; set;
        }
    }
}
