/*
 * Declares read-only access to length units of measure: the full set as an IEnumerable, or one
 * unit looked up by name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ILengthUnitOfMeasureService
    {
        IEnumerable<ILengthUnitOfMeasure> GetAllUnitsOfMeasure();

        ILengthUnitOfMeasure GetLengthUnitOfMeasureByName(string name);
    }
}
