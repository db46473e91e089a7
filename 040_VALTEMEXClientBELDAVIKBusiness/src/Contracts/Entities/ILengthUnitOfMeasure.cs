/*
 * Declares a cacheable, named length unit used by the dimensioning and automatic weighing
 * configurations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface ILengthUnitOfMeasure : IEntity<ILengthUnitOfMeasure>, ICacheable
    {
        string Name
        {
            get; set;
        }
    }
}
