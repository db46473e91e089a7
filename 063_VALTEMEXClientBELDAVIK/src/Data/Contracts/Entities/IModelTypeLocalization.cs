/*
 * Localizes a model type with a language and description without implementing ILocalization.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IModelTypeLocalization : IEntity, IEntity<IModelTypeLocalization>
    {
        IModelType ModelType { get; set; }
        ILanguage Language { get; set; }
        string Description { get; set; }
    }
}
