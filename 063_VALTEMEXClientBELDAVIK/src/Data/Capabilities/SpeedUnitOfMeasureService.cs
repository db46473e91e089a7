using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// Represents a service that provides all required information about speed units of measure
    /// </summary>
    internal class SpeedUnitOfMeasureService : ISpeedUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        /// <summary>
        /// Creates a new SpeedUnitOfMeasureService instance.
        /// </summary>
        /// <param name="dac">The data access component that is required for any database access</param>
        public SpeedUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region ISpeedUnitOfMeasureService

        /// <summary>
        /// Returns a list of all available speed units of measure
        /// </summary>
        /// <returns>List of available speed units of measure</returns>
        public IEnumerable<ISpeedUnitOfMeasure> GetAllSpeedUnitsOfMeasure()
        {
            using (var dataAccess = _dac.Open())
            {
                // The query is materialized with ToList before its scope is disposed, so
                // enumeration happens inside the using block.
                return dataAccess.Query<Entities.SpeedUnitOfMeasure>().Select(unit => unit).ToList();
            }
        }

        public ISpeedUnitOfMeasure GetSpeedUnitOfMeasureByName(string name)
        {
            using (var dataAccess = _dac.Open())
            {
                // Returns the first unit whose name matches exactly, or null when none matches;
                // duplicates yield whichever the database returns first.
                return dataAccess.Query<Entities.SpeedUnitOfMeasure>().Where(unit => unit.Name == name).FirstOrDefault();
            }
        }

        #endregion
    }
}
