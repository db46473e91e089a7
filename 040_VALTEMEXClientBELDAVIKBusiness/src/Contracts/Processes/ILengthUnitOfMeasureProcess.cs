using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for length units of measure, which are read-only reference data.
   /// </summary>
   public interface ILengthUnitOfMeasureProcess
   {
      /// <summary>
      /// Gets all unit of measure.
      /// </summary>
      /// <returns>List of Unit of measures!</returns>
      IEnumerable<ILengthUnitOfMeasure> GetAllUnitsOfMeasure();

      ILengthUnitOfMeasure GetLengthUnitOfMeasureByName(string name);
   }
}
