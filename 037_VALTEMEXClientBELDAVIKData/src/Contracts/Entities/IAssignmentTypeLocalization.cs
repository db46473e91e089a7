/*
 * Localized data for one assignment type, linked back to it through AssignmentType.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAssignmentTypeLocalization : ILocalization, IEntity, IEntity<IAssignmentTypeLocalization>
    {
        IAssignmentType AssignmentType { get; set; }
    }
}
