/*
 * Read access to classes: list all of them or find one by its name string.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System.Collections.Generic;

    #endregion

    public interface IClassProcess
    {
        #region Class...

        IList<IClass> GetAllClasses();

        IClass GetClassByName(string name);

        #endregion Class...
    }
}
