/*
 * Reads status rows through a data access session that is opened and disposed on each call. It
 * returns either the full list or the first status with a given name.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <seealso cref="VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.IStatusService" />
    internal class StatusService : IStatusService
    {
        #region Private Members
        private readonly IDataAccessComponent _dac;
        #endregion

        #region Constructor

        public StatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        #endregion

        #region Interface Methods
        /// <summary>
        /// The list is materialized before the session closes and retyped to IStatus.
        /// </summary>
        public IList<IStatus> GetAllStatuss()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<Status>().Select(m => m).ToList().Cast<IStatus>().ToList();
            }
        }

        public IStatus GetStatusByName(string statusName)
        {
            using (var dataAccess = _dac.Open())
            {
                // The name must match exactly. The result is null when no status has it, and only
                // the first is returned when several do.
                return dataAccess.Query<Status>().Where(m => m.Name == statusName).FirstOrDefault();
            }
        }
        #endregion
    }
}
