/*
 * Read access to automatic weighing classes: list all, or find one by name; no add, update or
 * delete is declared.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(AutomaticWeighingClassProcessContracts))]
    public interface IAutomaticWeighingClassProcess
    {
        IList<IAutomaticWeighingClass> GetAllClasses();
        IAutomaticWeighingClass GetClassByName(string name);
    }
}
