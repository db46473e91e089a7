/*
 * Reads Status records, either all of them or the first with a given name. Each call opens a
 * session and loads its results before the session closes.
 */
#region [ Using Directives ]

#region [ .NET Namespaces ]
using System.Collections.Generic;
using System.Linq;
#endregion

#region [ Framework ]
using VALTEMEX.Data.Core;
#endregion

#region [ Valnolin.Client.DSM.Data ]

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
#endregion
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class StatusService : IStatusService
    {
        private readonly IDataAccessComponent _dac;
        public StatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IStatus> GetAllStatuss()
        {
            using (var dal = _dac.Open())
            {
                // The entities are loaded, cast to IStatus, and copied into a new list.
                return (from m in dal.Query<Status>()
                        select m).ToList().Cast<IStatus>().ToList();
            }
        }

        public IStatus GetStatusByName(string statusName)
        {
            using (var dal = _dac.Open())
            {
                // Matches the name exactly. It returns the first match when names repeat and null
                // when none match.
                return dal.Query<Status>().Where(m => m.Name == statusName).FirstOrDefault();
            }
        }
    }
}
