/*
 * Lists speed time units of measure and looks one up by its UnitOfMeasure text, with each call
 * working in its own short-lived connection.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class SpeedTimeUnitOfMeasureService : ISpeedTimeUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public SpeedTimeUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region Implementation of ISpeedTimeUnitOfMeasureService

        public IList<ISpeedTimeUnitOfMeasure> GetAllSpeedTimeUnitOfMeasures()
        {
            using (var db = _dac.Open())
            {
                // The list is built inside the using block, so the query runs before the
                // connection is disposed.
                return db.Query<SpeedTimeUnitOfMeasure>().Select(x => x).ToList().Cast<ISpeedTimeUnitOfMeasure>().ToList();
            }
        }

        public ISpeedTimeUnitOfMeasure GetSpeedTimeUnitOfMeasureByName(string uom)
        {
            using (var db = _dac.Open())
            {
                // Returns null for an unknown name. If names repeat, the first row returned wins,
                // since no order is set.
                return db.Query<SpeedTimeUnitOfMeasure>().Where(c => c.UnitOfMeasure == uom).FirstOrDefault();
            }
        }
        #endregion
    }
}
