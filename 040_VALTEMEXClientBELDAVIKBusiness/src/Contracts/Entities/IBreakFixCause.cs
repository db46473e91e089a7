using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the BreakFixCause entity.
    /// </summary>
    public interface IBreakFixCause : IEntity<IBreakFixCause>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
