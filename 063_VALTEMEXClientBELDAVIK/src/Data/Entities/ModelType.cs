/*
 * Named model type with a list of localizations. The list is typed to the concrete
 * ModelTypeLocalization class, not to an interface like the other references.
 */
using System.Collections.Generic;
#region Using Statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelType : DataEntityBase<IModelType>, IModelType
    {
        public virtual string Name { get; set; }
        public virtual IList<ModelTypeLocalization> Localizations { get; set; }
    }
}
