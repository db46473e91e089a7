/*
 * Read-only access to classes: the whole list, or a single class looked up by a name string.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IClassService
    {
        IList<IClass> GetAllClasses();

        IClass GetClassByName(string name);
    }
}
