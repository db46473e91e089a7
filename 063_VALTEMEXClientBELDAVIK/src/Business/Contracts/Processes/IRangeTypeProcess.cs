/*
 * Declares range type lookups: all of them, one by name, or one by an instrument type together
 * with a count of ranges.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IRangeTypeProcess
    {
        IList<IRangeType> GetAllRangeTypes();
        IRangeType GetRangeTypeByName(string name);
        IRangeType GetRangeTypeByInstrumentType(IInstrumentType instrument, int ranges);
    }
}
