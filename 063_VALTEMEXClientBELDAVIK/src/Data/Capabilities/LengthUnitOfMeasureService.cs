/*
 * Reads the length units of measure known to the database, either all of them or one by name,
 * opening a separate session for each call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class LengthUnitOfMeasureService : ILengthUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public LengthUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IEnumerable<ILengthUnitOfMeasure> GetAllUnitsOfMeasure()
        {
            using (var access = _dac.Open())
            {
                // Materialised before the session is disposed on return.
                return access.Query<LengthUnitOfMeasure>().Select(unit => unit).ToList();
            }
        }

        public ILengthUnitOfMeasure GetLengthUnitOfMeasureByName(string name)
        {
            using (var access = _dac.Open())
            {
                // Name is matched exactly; null is returned when no unit has it, and the first row
                // wins if several do.
                return access.Query<LengthUnitOfMeasure>().Where(unit => unit.Name == name).FirstOrDefault();
            }
        }
    }
}
