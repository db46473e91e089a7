/*
 * Contract for a validatable service bundle given as a code and a description.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IServiceBundle : IEntity<IServiceBundle>, IValidate
    {
        // Code
        string Code { get; set; }

        // Description
        string Description { get; set; }
    }
}
