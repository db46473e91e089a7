#region Namespaces
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using NHibernate;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    /// <summary>
    /// <b>Layered Service Component - Capability</b>
    /// Service capability methods used to aggregate data from the data DAC and provide capability level functions and properties.
    /// </summary>
    internal class FamilyService : IFamilyService {
        private readonly IDataAccessComponent _dac;

        /// <summary>
        /// Constructor expecting injection of dependencies
        /// </summary>
        /// <param name="dac">The data access component</param>
        public FamilyService(IDataAccessComponent dac) {
            _dac = dac;
        }

        /// <summary>
        /// Matches the name exactly. Returns null when no family has it, and the first row when
        /// several share it.
        /// </summary>
        public IFamily GetFamilyByName(string name) {
            using (var session = _dac.Open()) {
                return (from f in session.Query<Family>()
                        where f.Name == name
                        select f).FirstOrDefault();
            }
        }
    }
}
