/*
 * Contract for a validatable month entity given as a code and a description.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IMonth : IEntity<IMonth>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
