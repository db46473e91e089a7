/*
 * Holds one linearity entry for a model weighing configuration: a reference weight, a tolerance,
 * MaxCap, Increment and an Absolute flag.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class Linearity : EntityBase<ILinearity>, ILinearity
    {
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            result.IsValid = true; 
            return result;
        }

        public IModelWeighingConfiguration Configuration
        {
            get;
            set;
        }

        public decimal ReferenceWeight
        {
            get;
            set;
        }

        public decimal Tolerance
        {
            get;
            set;
        }

        public decimal MaxCap
        {
            get;
            set;
        }

        public decimal Increment
        {
            get;
            set;
        }

        /// <summary>
        /// Absolute defaults to false and all four decimal members default to 0. Validate accepts
        /// any combination of values, including a zero Increment or a MaxCap below ReferenceWeight.
        /// </summary>
        public bool Absolute
        {
            get;
            set;
        }
    }
}
