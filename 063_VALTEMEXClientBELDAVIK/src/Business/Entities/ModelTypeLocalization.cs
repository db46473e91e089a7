/*
 * Holds the description of one model type in one language; Validate accepts it even when the model
 * type, language or description is missing.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ModelTypeLocalization : EntityBase<IModelTypeLocalization>, IModelTypeLocalization
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public IModelType ModelType { get; set; }
        public ILanguage Language { get; set; }
        public string Description { get; set; }
    }
}
