/*
 * Ties a reference weight, a tolerance, a platter shape and an optional EccMethode number to a
 * model weighing configuration. Validate always succeeds, so no range is enforced on any of these
 * values.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class Eccentricity : EntityBase<IEccentricity>, IEccentricity
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult {IsValid = true};
        }

        public IModelWeighingConfiguration Configuration { get; set; }

        public decimal ReferenceWeight { get; set; }

        public decimal Tolerance { get; set; }

        public IPlatterShape PlatterShape { get; set; }

        public int? EccMethode { get; set; }
    }
}
