/*
 * Declares read-only access to units of measure: the full list, or one unit looked up by name.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public interface IUnitOfMeasureProcess
    {
        IList<IUnitOfMeasure> GetAllUnitOfMeasures();

        IUnitOfMeasure GetUnitOfMeasureByName(string name);
    }
}
