/*
 * Holds the description of one model type in one language. The references to the model type and
 * the language are null until they are set.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelTypeLocalization : DataEntityBase<IModelTypeLocalization>, IModelTypeLocalization
    {
        public virtual IModelType ModelType { get; set; }
        public virtual ILanguage Language { get; set; }
        public virtual string Description { get; set; }
    }

}
