/*
 * Internal entity holding the description of one service sub-status in one language. It is keyed
 * by its sub-status and language references, and Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{

    internal class ServiceSubStatusLocalization : EntityBase<IServiceSubStatusLocalization>, IServiceSubStatusLocalization
    {
        public IServiceSubStatus ServiceSubStatus { get; set; }
        public ILanguage Language {get;set;}
        public string Description { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
