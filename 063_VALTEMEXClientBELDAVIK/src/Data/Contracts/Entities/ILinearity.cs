/*
 * Holds a linearity reference weight, tolerance, maximum capacity and increment for one model
 * weighing configuration, plus an Absolute flag.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ILinearity : IEntity, IEntity<ILinearity>
    {
        IModelWeighingConfiguration Configuration { get; set; }
        decimal ReferenceWeight { get; set; }
        decimal Tolerance { get; set; }
        decimal MaxCap { get; set; }
        decimal Increment { get; set; }
        bool Absolute { get; set; }
    }
}
