/*
 * Reads sensitivity drift units of measure: all of them, one by id, or one by name. Each read runs
 * in its own unit of work opened from the injected data access component and disposed before
 * returning.
 */
#region Using Directives

using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using System.Linq;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SensitivityDriftUnitOfMeasureService : ISensitivityDriftUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public SensitivityDriftUnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<ISensitivityDriftUnitOfMeasure> GetAllSensitivityDriftUnitOfMeasures()
        {
            using (var unitOfWork = _dac.Open())
            {
                // The query is materialised with ToList before the cast, so the entities are
                // loaded while the unit of work is still open.
                return (from sdt in unitOfWork.Query<SensitivityDriftUnitOfMeasure>().Select(m => m).ToList() select  (ISensitivityDriftUnitOfMeasure) sdt).ToList();
            }
        }

        public ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasure(Identifier<ISensitivityDriftUnitOfMeasure> id)
        {
            using (var unitOfWork = _dac.Open())
            {
                return unitOfWork.Read<SensitivityDriftUnitOfMeasure>(id.Id);
            }
        }

        public ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasureByName(string name)
        {
            using (var unitOfWork = _dac.Open())
            {
                // Returns null when no unit has this name. If several units share the name, the
                // first one the query returns is used.
                return unitOfWork.Query<SensitivityDriftUnitOfMeasure>()
                    .Where(m => m.Name == name).FirstOrDefault();
            }
        }
    }
}
