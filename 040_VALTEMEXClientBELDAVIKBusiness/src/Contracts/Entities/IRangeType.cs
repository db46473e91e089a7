namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Cacheable range type.
    /// </summary>
    public interface IRangeType : IEntity<IRangeType>, ICacheable
    {
        /// <summary>
        /// Name of the range type.
        /// </summary>
        string Name
        {
            get; set;
        }

        /// <summary>
        /// Number of ranges; the weighing configurations carry a matching Ranges value.
        /// </summary>
        int NumberOfRanges
        {
            get; set;
        }
    }
}
