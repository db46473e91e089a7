using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the BreakFixComponent entity.
    /// </summary>
    public interface IBreakFixComponent : IEntity<IBreakFixComponent>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
