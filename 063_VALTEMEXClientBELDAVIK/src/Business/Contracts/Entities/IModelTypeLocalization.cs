/*
 * Contract for a validatable entity giving a model type's description in one specific language.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IModelTypeLocalization : IEntity<IModelTypeLocalization>, IValidate
    {
        // ModelType
        IModelType ModelType { get; set; }

        // Language
        ILanguage Language { get; set; }

        // Description
        string Description { get; set; }
    }
}
