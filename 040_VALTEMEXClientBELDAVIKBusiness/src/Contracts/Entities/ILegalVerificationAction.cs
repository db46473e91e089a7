/*
 * Declares a cacheable, named and described legal verification action scoped to one ISalesOrg.
 * ILegalVerificationActionOption entries point back to it.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface ILegalVerificationAction : IEntity<ILegalVerificationAction>, ICacheable
    {
        ISalesOrg SalesOrg
        {
            get; set;
        }

        string Name
        {
            get; set;
        }

        string Description
        {
            get; set;
        }
    }
}
