/*
 * Reads, saves and deletes the temperature tolerance attached to a weighing configuration. Each
 * call opens and disposes its own accessor, so the service keeps no state beyond the component
 * that supplies them.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System.Transactions;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// This service provides all the necessary CRUD operations for an temperature tolerance
    /// and validations on the Entity Model objects based on domain restrictions.
    /// </summary>
    internal class TemperatureToleranceService : ITemperatureToleranceService
    {
        private readonly IDataAccessComponent _dac;

        public TemperatureToleranceService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public ITemperatureTolerance GetTemperatureToleranceByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            using (var da = _dac.Open())
            {
                // Returns the first tolerance whose configuration id matches, or null if none
                // does. A second tolerance for the same configuration is never returned here.
                return da.Query<TemperatureTolerance>().Where(l => l.Configuration.Id == configurationId.Id).FirstOrDefault();
            }
        }


        public ITemperatureTolerance SaveTemperatureTolerance(ITemperatureTolerance temperatureTolerance)
        {
            using (var da = _dac.Open())
            {
                // The cast needs the concrete TemperatureTolerance entity, and any other
                // implementation of the interface throws. The id from Save is then written back
                // onto that same object.
                temperatureTolerance.EntityId.Id = da.Save((TemperatureTolerance)temperatureTolerance);
            }
            return temperatureTolerance;
        }
        
        public void DeleteTemperatureTolerance(ITemperatureTolerance temperatureTolerance)
        {
            //delete the selected TemperatureTolerance with ID
            using (var da = _dac.Open())
            {
                // The row is read again by id and that instance is deleted, so the caller's object
                // only needs a correct id.
                da.Delete(da.Read<TemperatureTolerance>(temperatureTolerance.EntityId.Id));
            }
        }
    }
}
