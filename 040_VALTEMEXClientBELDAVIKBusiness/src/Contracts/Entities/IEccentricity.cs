namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Eccentricity interface.
    /// </summary>
    public interface IEccentricity : IEntity<IEccentricity>
    {
        /// <summary>
        /// Gets or sets parent configuration entity.
        /// </summary>
        IModelWeighingConfiguration Configuration
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets test point weight.
        /// </summary>
        decimal ReferenceWeight
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets tolerance.
        /// </summary>
        decimal Tolerance
        {
            get; set;
        }

        /// <summary>
        /// Platter shape used by the eccentricity test.
        /// </summary>
        IPlatterShape PlatterShape { get; set; }

        /// <summary>
        /// Nullable method selector; null means no method has been chosen.
        /// </summary>
        int? EccMethode { get; set; }
    }
}
