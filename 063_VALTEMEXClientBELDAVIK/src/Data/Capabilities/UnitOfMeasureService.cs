using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System.Transactions;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// This service provides all the necessary CRUD operations for a Unit of Measure 
    /// and validations on the Entity Model objects based on domain restrictions.
    /// </summary>
    internal class UnitOfMeasureService : IUnitOfMeasureService
    {
        private readonly IDataAccessComponent _dac;

        public UnitOfMeasureService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public System.Collections.Generic.IList<IUnitOfMeasure> GetAllUnitOfMeasures()
        {
            using (var da = _dac.Open())
            {
                //read all Unit Of Measure
                return da.Query<UnitOfMeasure>().Select(c => c).ToList().ToList().Cast<IUnitOfMeasure>().ToList<IUnitOfMeasure>();
            }
        }

        public IUnitOfMeasure GetUnitOfMeasureByName(string name)
        {
            using (var da = _dac.Open())
            {
                //read a selected Unit Of Measure
                return da.Query<UnitOfMeasure>().Where(c => c.Name == name).FirstOrDefault();
            }
        }
    }
}
