/*
 * Declares platter shape lookups: the full list, or a single shape by its name.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IPlatterShapeProcess
    {
        IList<IPlatterShape> GetAllPlatterShapes();
        IPlatterShape GetPlatterShapeByName(string platterShapeName);
    }
}
