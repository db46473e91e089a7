/*
 * Assignment status lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAssignmentStatus : IEntity, IEntity<IAssignmentStatus>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
