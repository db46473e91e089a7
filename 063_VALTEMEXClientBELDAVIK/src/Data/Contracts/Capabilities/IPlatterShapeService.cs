/*
 * Declares read-only access to platter shapes: all of them, or one looked up by name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IPlatterShapeService
    {
        IList<IPlatterShape> GetAllPlatterShapes();

        IPlatterShape GetPlatterShapeByName(string platterShapeName);
    }
}
