/*
 * Holds an eccentricity reference weight and tolerance for one model weighing configuration, with
 * a platter shape and an optional EccMethode value.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEccentricity : IEntity<IEccentricity>
    {
        IModelWeighingConfiguration Configuration { get; set; }
        decimal ReferenceWeight { get; set; }
        decimal Tolerance { get; set; }
        IPlatterShape PlatterShape { get; set; }
        int? EccMethode { get; set; }
    }
}
