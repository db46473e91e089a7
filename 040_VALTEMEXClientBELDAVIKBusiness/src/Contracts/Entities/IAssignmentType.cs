using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the AssignmentType entity.
    /// </summary>
    public interface IAssignmentType : IEntity<IAssignmentType>, IValidate
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
