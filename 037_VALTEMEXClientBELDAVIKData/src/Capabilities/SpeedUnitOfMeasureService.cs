/*
 * Lists speed units of measure and finds one by Name, opening a separate connection from the data
 * access component for each call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class SpeedUnitOfMeasureService : ISpeedUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public SpeedUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region Implementation of ISpeedUnitOfMeasureService

        public IEnumerable<ISpeedUnitOfMeasure> GetAllSpeedUnitsOfMeasure()
        {
            using (var db = _dac.Open())
            {
                // No Cast is needed here, because the List of entities converts to an IEnumerable
                // of the interface through covariance.
                return db.Query<SpeedUnitOfMeasure>().Select(unit => unit).ToList();
            }
        }

        public ISpeedUnitOfMeasure GetSpeedUnitOfMeasureByName(string name)
        {
            using (var db = _dac.Open())
            {
                // Returns null when no unit has this Name; with duplicates, the first row found is
                // returned.
                return db.Query<SpeedUnitOfMeasure>().Where(unit => unit.Name == name).FirstOrDefault();
            }
        }

        #endregion
    }
}
