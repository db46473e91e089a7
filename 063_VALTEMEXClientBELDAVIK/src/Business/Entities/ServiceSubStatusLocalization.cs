/*
 * Pairs a service sub-status with a language and the description text for that language. Validate
 * accepts every instance, so none of the three is required.
 */
using VALTEMEX.Business.Core;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;


namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
     [ExcludeFromCodeCoverage]
    internal class ServiceSubStatusLocalization : EntityBase<IServiceSubStatusLocalization>, IServiceSubStatusLocalization
    {
        #region IValidate Properties
        public override ValidationResult Validate()
        {
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region Properties
        public IServiceSubStatus ServiceSubStatus { get; set; }
        public ILanguage Language { get; set;}
        public string Description { get; set; }
        #endregion

    }


}
