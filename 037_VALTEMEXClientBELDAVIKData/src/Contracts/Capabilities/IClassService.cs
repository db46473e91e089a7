/*
 * Declares read access to classes: the full list, or one class looked up by name.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IClassService
    {
		IList<IClass> GetAllClasses();
		IClass GetClassByName(string name);
	}
}
