/*
 * Contract for a validatable code-and-description entity for gender.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IGender : IEntity<IGender>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
