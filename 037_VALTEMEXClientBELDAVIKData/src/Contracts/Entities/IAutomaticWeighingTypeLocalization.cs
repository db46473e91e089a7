/*
 * Localized data for one automatic weighing type, linked back to it through AutomaticWeighingType.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAutomaticWeighingTypeLocalization : ILocalization, IEntity, IEntity<IAutomaticWeighingTypeLocalization>
    {
        IAutomaticWeighingType AutomaticWeighingType { get; set; }
    }
}
