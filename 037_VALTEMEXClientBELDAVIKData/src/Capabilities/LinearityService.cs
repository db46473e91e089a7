/*
 * Loads, saves and deletes the linearity record belonging to a weighing configuration. Each call
 * opens and disposes its own data-access session.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class LinearityService : ILinearityService
    {
        private readonly IDataAccessComponent _dac;

        public LinearityService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public ILinearity GetLinearityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            using (var da = _dac.Open())
            {
                // Returns the first linearity whose configuration id matches, or null when the
                // configuration has none.
                return da.Query<Linearity>().Where(l => l.Configuration.Id == configurationId.Id).FirstOrDefault();
            }
        }

        public ILinearity SaveLinearity(ILinearity linearity)
        {

            using (var da = _dac.Open())
            {
                // The cast requires the concrete `Linearity` type; any other implementation throws
                // `InvalidCastException`. The returned id is copied back onto the argument.
                linearity.EntityId.Id = da.Save((Linearity) linearity);
            }
            return linearity;
        }

        public void DeleteLinearity(ILinearity linearity)
        {
            using (var da = _dac.Open())
            {
                // The record is re-read by id in this session and that copy is deleted, rather
                // than the object passed in.
                var linearityRead = da.Read<Linearity>(linearity.EntityId.Id);
                da.Delete(linearityRead);
            }
        }
    }
}
