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
    /// This service provides all the necessary CRUD operations for a temperature
    /// and validations on the Entity Model objects based on domain restrictions.
    /// </summary>
    internal class TemperatureService : ITemperatureService
    {
        private readonly IDataAccessComponent _dac;

        public TemperatureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public System.Collections.Generic.IList<ITemperature> GetTemperatureByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {//get all temperatures by configurationId
            using (var da = _dac.Open())
            {
                // Matches on the configuration id alone, so an unknown id gives an empty list, not
                // null.
                return da.Query<Temperature>().Where(l => l.Configuration.Id == configurationId.Id).ToList<Temperature, ITemperature>();
            }
        }


        public ITemperature SaveTemperature(ITemperature temperature)
        {
            using (var da = _dac.Open())
            {
                // The id from Save is written back onto the caller's own object, so a new
                // temperature comes back carrying its stored key.
                temperature.EntityId.Id = da.Save((Temperature)temperature);
            }
            return temperature;
        }
        
        public void DeleteTemperature(ITemperature temperature)
        {
            //delete the selected Temperature with ID
            using (var da = _dac.Open())
            {
                // The row is read again by id before deletion, so only the stored id matters, not
                // the other fields passed in.
                da.Delete(da.Read<Temperature>(temperature.EntityId.Id));
            }
        }
    }
}
