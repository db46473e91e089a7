/*
 * Lists speed length units of measure and finds one by its UnitOfMeasure text, opening and
 * disposing a connection for each call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class SpeedLengthUnitOfMeasureService : ISpeedLengthUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public SpeedLengthUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region Implementation of ISpeedLengthUnitOfMeasureService

        public IList<ISpeedLengthUnitOfMeasure> GetAllSpeedLengthUnitOfMeasures()
        {
            using (var db = _dac.Open())
            {
                // The identity Select leaves the rows unchanged, and ToList materialises them
                // before the connection closes.
                return db.Query<SpeedLengthUnitOfMeasure>().Select(x => x).ToList().Cast<ISpeedLengthUnitOfMeasure>().ToList();
            }
        }

        public ISpeedLengthUnitOfMeasure GetSpeedLengthUnitOfMeasureByName(string uom)
        {
            using (var db = _dac.Open())
            {
                // Exact text match. It returns null when nothing matches, and only the first row
                // when several do, with no ordering applied.
                return db.Query<SpeedLengthUnitOfMeasure>().Where(c => c.UnitOfMeasure == uom).FirstOrDefault();
            }
        }

        #endregion
    }
}
