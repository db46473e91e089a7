using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the AssignmentSubStatus entity.
    /// </summary>
    public interface IAssignmentSubStatus : IEntity<IAssignmentSubStatus>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
