/*
 * Localizes a dimensioner type using the concrete DimensionerType and Language classes, not
 * interfaces, and without ILocalization.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDimensionerTypeLocalization : IEntity<IDimensionerTypeLocalization>
    {
        DimensionerType DimensionerType { get; set; }
        Language Language { get; set; }
        string Description { get; set; }
    }
}
