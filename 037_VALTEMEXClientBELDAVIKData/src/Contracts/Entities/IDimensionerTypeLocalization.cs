/*
 * Localized dimensioner type description that references the concrete DimensionerType class rather
 * than IDimensionerType.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDimensionerTypeLocalization : IEntity, IEntity<IDimensionerTypeLocalization>
    {
        VALTEMEX.Client.BELDAVIK.Data.Entities.DimensionerType DimensionerType { get; set; }
        string Description { get; set; }
    }
}
