/*
 * Read-only lookup of platter shapes. Each call opens a context, runs one query, materialises the
 * result and disposes the context.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class PlatterShapeService : IPlatterShapeService
    {
        private readonly IDataAccessComponent _dac;

        public PlatterShapeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IPlatterShape> GetAllPlatterShapes()
        {
            using (var context = _dac.Open())
            {
                // Select(m => m) passes each entity through unchanged. ToList runs the query while
                // the context is open, and Cast converts the list to interface type.
                return context.Query<PlatterShape>().Select(m => m).ToList().Cast<IPlatterShape>().ToList();
            }
        }

        public IPlatterShape GetPlatterShapeByName(string platterShapeName)
        {
            using (var context = _dac.Open())
            {
                // Returns null when no shape has that name. If several share the name, only the
                // first one the query returns is given back.
                return context.Query<PlatterShape>().Where(m => m.Name == platterShapeName)
                              .FirstOrDefault();
            }
        }
    }
}
