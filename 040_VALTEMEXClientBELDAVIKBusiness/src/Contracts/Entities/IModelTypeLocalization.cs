/*
 * Declares a validatable description of one IModelType in one ILanguage. IModelType holds a list
 * of these as its Localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface IModelTypeLocalization : IEntity<IModelTypeLocalization>, IValidate
    {
        IModelType ModelType
        {
            get; set;
        }

        ILanguage Language
        {
            get; set;
        }

        string Description
        {
            get; set;
        }
    }
}
