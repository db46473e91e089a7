/*
 * Declares reads of range types: all of them, one by name, or one from an instrument type together
 * with an integer number of ranges.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IRangeTypeProcess
   {
      /// <summary>
      /// Gets all range types.
      /// </summary>
      /// <returns>List of RangeType!</returns>
      IList<IRangeType> GetAllRangeTypes();

      IRangeType GetRangeTypeByName(string name);

      IRangeType GetRangeTypeByInstrumentType(IInstrumentType instrument, int ranges);
   }
}
