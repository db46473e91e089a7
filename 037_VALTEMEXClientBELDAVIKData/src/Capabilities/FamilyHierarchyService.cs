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
    internal class FamilyHierarchyService : IFamilyHierarchyService {
        /// <summary>
        /// Constructor expecting injection of dependencies
        /// </summary>
        public FamilyHierarchyService() {
        }
    }
}
