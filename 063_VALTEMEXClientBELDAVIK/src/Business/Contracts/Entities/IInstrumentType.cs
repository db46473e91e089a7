/*
 * Contract for a validatable instrument type given as a code plus a description.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IInstrumentType : IEntity<IInstrumentType>, IValidate
    {
        // Code
        string Code { get; set; }

        // Description
        string Description { get; set; }
    }
}
