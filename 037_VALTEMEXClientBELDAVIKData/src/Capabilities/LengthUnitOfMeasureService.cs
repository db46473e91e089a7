/*
 * Reads length units of measure, opening a scope from the injected component for each call and
 * returning loaded entities.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class LengthUnitOfMeasureService : ILengthUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public LengthUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IEnumerable<ILengthUnitOfMeasure> GetAllUnitsOfMeasure()
        {
            using (var dac = _dac.Open())
            {
                // The query is materialized before the scope is disposed.
                return dac.Query<LengthUnitOfMeasure>().Select(unit => unit).ToList();
            }
        }

        public ILengthUnitOfMeasure GetLengthUnitOfMeasureByName(string name)
        {
            using (var dac = _dac.Open())
            {
                // The name is compared by exact equality in the query. No match yields null, and
                // if several rows share a name, one of them is returned.
                return dac.Query<LengthUnitOfMeasure>().Where(unit => unit.Name == name).FirstOrDefault();
            }
        }
    }
}
