using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the BreakFixRepair entity.
    /// </summary>
    public interface IBreakFixRepair : IEntity<IBreakFixRepair>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
