/*
 * Holds a service sub-status with serviced and completed flags, an SAPZCode, a priority number and
 * a name. The cache key is the name itself, and Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    internal class ServiceSubStatus : EntityBase<IServiceSubStatus>, IServiceSubStatus
    {
        #region IValidate Properties
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region Properties
        public bool IsServiced { get; set; }
        public bool IsCompleted { get; set; }
        public string SAPZCode { get; set; }
        public int Priority { get; set; }
        public string Name { get; set; }


        #endregion

        #region ICacheable Implementation
        /// <summary>
        /// Returns Name unchanged, so two instances with the same name yield the same key, and a
        /// null Name yields a null key.
        /// </summary>
        public string Key
        {
            get { return Name; }
        }
        #endregion
    }

    
}
