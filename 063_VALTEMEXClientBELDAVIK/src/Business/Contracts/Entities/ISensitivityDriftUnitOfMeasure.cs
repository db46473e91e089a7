/*
 * Contract for a validatable unit used by ISensitivity for its drift, holding only a name.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface ISensitivityDriftUnitOfMeasure: IEntity<ISensitivityDriftUnitOfMeasure>, IValidate
    {
        // Name
        string Name { get; set; }

    }
}
