/*
 * Read-only lookups of automatic weighing classes, each opening and disposing its own data-access
 * scope from the injected component.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    using System.Collections.Generic;
    using System.Linq;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Data.Entities;
    using VALTEMEX.Data.Core;

    public class AutomaticWeighingClassService:IAutomaticWeighingClassService
    {
        private readonly IDataAccessComponent _dac;

        public AutomaticWeighingClassService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IAutomaticWeighingClass> GetAllClasses()
        {
            using (var da = _dac.Open())
                return (from awc in da.Query<AutomaticWeighingClass>() select awc).ToList().Cast<IAutomaticWeighingClass>().ToList();
        }

        public IAutomaticWeighingClass GetClassByName(string name)
        {
            using (var da = _dac.Open())
                return da.Query<IAutomaticWeighingClass>().Where(c=>c.Name == name).FirstOrDefault();
        }
    }
}
