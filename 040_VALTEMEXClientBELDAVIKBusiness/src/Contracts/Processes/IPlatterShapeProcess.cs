using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for platter shapes, which are read-only reference data.
   /// </summary>
   public interface IPlatterShapeProcess
   {
      /// <summary>
      /// Gets all platter shapes.
      /// </summary>
      /// <returns>List of PlatterShape!</returns>
      IList<IPlatterShape> GetAllPlatterShapes();

      /// <summary>
      /// Looks up by name.
      /// </summary>
      IPlatterShape GetPlatterShapeByName(string platterShapeName);
   }
}
