/*
 * Declares read access to automatic weighing classes: the full list, or one class looked up by
 * name.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IAutomaticWeighingClassService
    {
		IList<IAutomaticWeighingClass> GetAllClasses();
		IAutomaticWeighingClass GetClassByName(string name);
	}
}
