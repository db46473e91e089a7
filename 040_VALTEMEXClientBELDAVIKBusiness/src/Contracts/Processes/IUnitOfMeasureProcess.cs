using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IUnitOfMeasureProcess
    {
        /// <summary>
        /// Obtiene las unidades de medida.
        /// </summary>
        /// <returns>Unidades de medida.</returns>
        IList<IUnitOfMeasure> GetAllUnitOfMeasures();

        /// <summary>
        /// Looks up a single unit of measure by its name.
        /// </summary>
        IUnitOfMeasure GetUnitOfMeasureByName(string name);
    }
}
