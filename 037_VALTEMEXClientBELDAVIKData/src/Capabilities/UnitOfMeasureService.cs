/*
 * Reads units of measure, either every unit or one unit by exact name, opening and disposing a
 * session for each call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class UnitOfMeasureService : IUnitOfMeasureService
    {
        #region Private Members

        private readonly IDataAccessComponent _dac;

        #endregion

        #region Constructor

        public UnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion

        #region Members

        public IList<IUnitOfMeasure> GetAllUnitOfMeasures()
        {
            using (var session = _dac.Open())
            {
                var result = from c in session.Query<UnitOfMeasure>()
                             select c;
                // Materialized and cast inside the session, so the returned list can be used after
                // the session closes.
                return result.ToList().Cast<IUnitOfMeasure>().ToList();
            }
        }

        public IUnitOfMeasure GetUnitOfMeasureByName(string name)
        {
            using (var session = _dac.Open())
            {
                // Returns null when no unit has this name; with no ordering, which of several
                // same-named rows comes back is not fixed.
                return (from c in session.Query<UnitOfMeasure>()
                        where c.Name == name
                        select c).FirstOrDefault();
            }
        }

        #endregion
    }
}
