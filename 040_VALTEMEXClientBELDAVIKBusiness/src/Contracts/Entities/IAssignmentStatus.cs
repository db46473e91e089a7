using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the AssignmentStatus entity.
    /// </summary>
    public interface IAssignmentStatus : IEntity<IAssignmentStatus>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
