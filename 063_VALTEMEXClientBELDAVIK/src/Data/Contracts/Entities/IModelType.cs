/*
 * Names a model type and holds its localizations as a list of the concrete ModelTypeLocalization
 * class.
 */
using System.Collections.Generic;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IModelType : IEntity, IEntity<IModelType>
    {
        string Name { get; set; }
        IList<VALTEMEX.Client.BELDAVIK.Data.Entities.ModelTypeLocalization> Localizations { get; set; }
    }
}
