#region Namespaces
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    /// <summary>
    /// Bottom Eccentricity
    /// </summary>
    internal class EccentricityService : IEccentricityService {
        /// <summary>
        /// Each method uses its own short-lived session from this component.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        /// <summary>
        /// Constructor expecting injection of dependencies
        /// </summary>
        /// <param name="dac">The data access component</param>
        public EccentricityService(IDataAccessComponent dac) {
            _dac = dac;
        }


        /// <summary>
        /// Get the Bottom Eccentricity from the Configuration
        /// </summary>
        /// <param name="configurationId">The Configuration Id</param>
        /// <returns>The Bottom Eccentricity</returns>
        public IEccentricity GetEccentricityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId) {
            using (var session = _dac.Open()) {
                // The inner join on PlatterShape leaves out eccentricities whose PlatterShape has
                // no matching row. The method returns null when none match.
                return (from l in session.Query<Eccentricity>()
                        join ps in session.Query<PlatterShape>() on l.PlatterShape.Id equals ps.Id
                        where l.Configuration.Id == configurationId.Id
                        select l).FirstOrDefault();
            }
        }

        /// <summary>
        /// Save an eccentricity
        /// </summary>
        /// <param name="eccentricity">The eccentricity to save</param>
        /// <returns>The saved Eccentricity</returns>
        public IEccentricity SaveEccentricity(IEccentricity eccentricity) {
            using (var session = _dac.Open()) {
                // The argument must be a concrete Eccentricity or the cast throws. The id from the
                // save is written back onto the caller's object.
                eccentricity.EntityId.Id = session.Save((Eccentricity)eccentricity);
            }

            return eccentricity;
        }

        /// <summary>
        /// Delete an Eccentricity
        /// </summary>
        /// <param name="eccentricity">The Eccentricity to delete</param>
        public void DeleteEccentricity(IEccentricity eccentricity) {
            using (var session = _dac.Open()) {
                // Reads the row again by id within this session and deletes that copy, not the
                // caller's instance.
                session.Delete(session.Read<Eccentricity>(eccentricity.EntityId.Id));
            }
        }
    }
}
