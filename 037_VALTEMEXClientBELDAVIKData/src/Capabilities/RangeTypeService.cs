/*
 * Read-only lookup of range types. Each call opens and disposes its own context around a single
 * query.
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
    class RangeTypeService : IRangeTypeService
    {
        private readonly IDataAccessComponent _dac;

        public RangeTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IRangeType> GetAllRangeTypes()
        {
            using (var context = _dac.Open())
            {
                // The query is materialised before the context closes, then the entities are cast
                // to the interface list.
                return context.Query<RangeType>().Select(c => c).ToList().Cast<IRangeType>().ToList();
            }
        }

        public IRangeType GetRangeTypeByName(string name)
        {
            using (var context = _dac.Open())
            {
                // Returns null for an unknown name. If duplicates exist, only the first row
                // returned is used.
                return context.Query<RangeType>().Where(c => c.Name == name).FirstOrDefault();
            }
        }
    }
}
