/*
 * Assignment sub-status lookup entry made of a code and a description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAssignmentSubStatus : IEntity, IEntity<IAssignmentSubStatus>
	{
		string Code { get; set; }
		string Description { get; set; }
	}
}
