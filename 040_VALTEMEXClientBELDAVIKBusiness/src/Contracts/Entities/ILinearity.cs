/*
 * Declares a linearity test entity attached to one IModelWeighingConfiguration. It holds a
 * reference weight, a tolerance, a maximum capacity and an increment, all as non-nullable decimals
 * that must always carry a value, plus an Absolute flag.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    public interface ILinearity : IEntity<ILinearity>
    {
        /// <summary>
        /// Gets or sets parent configuration entity.
        /// </summary>
        IModelWeighingConfiguration Configuration
        {
            get; set;
        }

        decimal ReferenceWeight
        {
            get; set;
        }

        decimal Tolerance
        {
            get; set;
        }

        decimal MaxCap
        {
            get; set;
        }

        decimal Increment
        {
            get; set;
        }

        bool Absolute
        {
            get; set;
        }
    }
}
