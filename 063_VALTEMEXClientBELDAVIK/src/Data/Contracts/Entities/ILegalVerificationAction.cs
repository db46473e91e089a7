/*
 * Declares a named legal verification action with a description, scoped to a sales org.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ILegalVerificationAction : IEntity, IEntity<ILegalVerificationAction>
    {
        string Name { get; set; }
        string Description { get; set; }
        ISalesOrg SalesOrg { get; set; }
    }
}
