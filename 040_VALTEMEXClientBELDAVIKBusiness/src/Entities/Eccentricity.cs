/*
 * Holds one eccentricity entry for a model weighing configuration: a reference weight, a
 * tolerance, a platter shape and an optional EccMethode value.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class Eccentricity : EntityBase<IEccentricity>, IEccentricity
    {
        /// <summary>
        /// Always valid; no field is checked.
        /// </summary>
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

        public Decimal Tolerance
        {
            get;
            set;
        }
        public IPlatterShape PlatterShape
        {
            get;
            set;
        }
        /// <summary>
        /// EccMethode is a nullable int that defaults to null, while ReferenceWeight and Tolerance
        /// are non-nullable decimals that default to 0.
        /// </summary>
        public Nullable<int> EccMethode
        {
            get;
            set;
        }
    }
}
