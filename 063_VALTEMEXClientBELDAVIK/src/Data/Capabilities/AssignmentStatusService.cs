/*
 * Reads, upserts and deletes assignment status records through a data access component supplied at
 * construction. Each method opens its own session with _dac.Open() inside a using block, so no
 * connection or query state is shared between calls, and query results are turned into lists
 * before the session is disposed. A downloaded status arrives as a code and description pair and
 * is written through a named scalar command. Lookups and deletes match on the status code.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class AssignmentStatusService : IAssignmentStatusService
    {
        #region Constructor

        private readonly IDataAccessComponent _dac;

        public AssignmentStatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion Constructor

        #region Public

        /// <summary>
        /// Gets the assignment statuses.
        /// </summary>
        public IList<IAssignmentStatus> GetAllAssignmentStatuss()
        {
            using (var da = _dac.Open())
            {
                // Select(m => m) passes each row through unchanged. The first ToList runs the
                // query while the session is still open, and Cast plus the second ToList build a
                // new list typed to the interface.
                return da.Query<AssignmentStatus>().Select(m => m).ToList().Cast<IAssignmentStatus>().ToList();
            }
        }

        /// <summary>
        /// Gets the assignment status by id.
        /// </summary>
        /// <param name="id">The id.</param>
        public IAssignmentStatus GetAssignmentStatus(Identifier<IAssignmentStatus> id)
        {
            using (var da = _dac.Open())
            {
                return da.Read<AssignmentStatus>(id.Id);
            }
        }

        /// <summary>
        /// Add or update an assignment status downloaded from server
        /// </summary>
        /// <param name="download">The download.</param>
        public long AddUpdateAssignmentStatusDownload(System.Tuple<string, string> download)
        {
            using (var da = _dac.Open())
            {
                //create
                var parms = new List<IParameter>
                            {
                                da.GetParameter("Code", download.Item1),                                
                                da.GetParameter("Description", download.Item2)
                            };
                return da.ExecuteScalar<long>("AddUpdateAssignmentStatusDownload", parms, true);
            }
        }

        /// <summary>
        /// Gets the assignment status by code.
        /// </summary>
        /// <param name="code">The code.</param>
        public IAssignmentStatus GetAssignmentStatusByCode(string code)
        {
            using (var da = _dac.Open())
            {
                // SingleOrDefault yields null when no status has this code and throws if more than
                // one does, so the code is treated as unique.
                return da.Query<AssignmentStatus>().Where(m => m.Code == code).SingleOrDefault();
            }
        }

        public void DeleteAssignmentStatus(string code)
        {
            using (var da = _dac.Open())
            {
                var assignmentStatus = da.Query<AssignmentStatus>().Where(m => m.Code == code).SingleOrDefault();
                // A code with no matching status is a no-op rather than an error.
                if (assignmentStatus != null)
                    da.Delete(assignmentStatus);
            }
        }
        #endregion Public
    }
}
