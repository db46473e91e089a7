/*
 * Eccentricity setting of a model weighing configuration, holding a reference weight, a tolerance,
 * a platter shape and an optional int method value.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEccentricity : IEntity, IEntity<IEccentricity>
    {
        IModelWeighingConfiguration Configuration { get; set; }
        decimal ReferenceWeight { get; set; }
        decimal Tolerance { get; set; }
        IPlatterShape PlatterShape { get; set; }
        int? EccMethode { get; set; }
    }
}
