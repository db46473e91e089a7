/*
 * Implements IFamilyHierarchyProcess with only an empty constructor and no state.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
	internal class FamilyHierarchyProcess : IFamilyHierarchyProcess
	{
		#region Constructors

		public FamilyHierarchyProcess()
		{
		}

		#endregion
	}
}
