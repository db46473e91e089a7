/*
 * Declares a cacheable lookup entity that pairs a dimensioner type string with a description and
 * is used as IModelDimensioningConfiguration.DimensionerType.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface IDimensionerType : IEntity<IDimensionerType>, ICacheable
    {
        string Type
        {
            get; set;
        }

        string Description
        {
            get; set;
        }
    }
}
