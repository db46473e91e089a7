/*
 * Declares read-only access to range types: the full list, or one looked up by name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IRangeTypeService
    {
        IList<IRangeType> GetAllRangeTypes();

        IRangeType GetRangeTypeByName(string name);
    }
}
