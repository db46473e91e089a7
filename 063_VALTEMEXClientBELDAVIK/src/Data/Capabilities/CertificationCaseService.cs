/*
 * Keeps certification cases and tracks which of them still need syncing. A case counts as changed
 * when it has no ServerId yet or when its DataHasChanged flag is set. GetChangedCertificationCases
 * selects these cases, and ResetDataHasChangedFlag clears the flag for a given set of ids. Adds
 * and updates match existing rows by CaseNumber, not by Id.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    using System.Collections.Generic;
    using System.Linq;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Data.Entities;

    using VALTEMEX.Data.Core;

    internal class CertificationCaseService : ICertificationCaseService
    {
        #region Fields
        private readonly IDataAccessComponent _dac;
        #endregion

        #region Constructors and Destructors
        public CertificationCaseService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        #endregion

        #region ICertificationCaseService members
        /// <summary>
        /// Gets all certification cases from the dsm
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ICertificationCase> GetAllCertificationCases()
        {
            using (var dataAccess = _dac.Open())
                return dataAccess.Query<CertificationCase>().Select(c => c).ToList();
        }

        /// <summary>
        /// Gets the unsynced certification cases.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ICertificationCase> GetChangedCertificationCases()
        {
            using (var dataAccess = _dac.Open())
                return dataAccess.Query<CertificationCase>().Where(c => c.ServerId == null || c.DataHasChanged).ToList();
        }

        /// <summary>
        /// Adds or updates a certification case.
        /// </summary>
        /// <param name="certificationCase">The certification case.</param>
        /// <returns></returns>
        public int AddUpdateCertificationCase(ICertificationCase certificationCase)
        {
            using (var dataAccess = _dac.Open())
            {
                // CaseNumber is the matching key: a case with a known number overwrites that row,
                // and an unknown number creates a new entity.
                var caseModel = dataAccess.Query<CertificationCase>().FirstOrDefault(x => x.CaseNumber == certificationCase.CaseNumber) ?? new CertificationCase();

                // BusinessCopy moves the caller's data onto the tracked model, so the caller's
                // object is never saved directly.
                caseModel.BusinessCopy(certificationCase);

                // The id returned by Save is cast to int for the caller.
                return (int) dataAccess.Save<CertificationCase>(caseModel);
            }
        }

        /// <summary>
        /// Resets the data has changed flag.
        /// </summary>
        /// <param name="certificationCaseIds">The certification case ids.</param>
        public void ResetDataHasChangedFlag(IEnumerable<long> certificationCaseIds)
        {
            using (var dataAccess = _dac.Open())
            {
                // The ids are materialized once so that they can be bound as an HQL parameter
                // list.
                var certCaseIds = certificationCaseIds.ToList();
                // HQL on the session loads every case whose Id is in the list in a single query.
                var query =
                    dataAccess.Session.CreateQuery("from CertificationCase c where c.Id in (:certificationCaseIds)")
                        .SetParameterList("certificationCaseIds", certCaseIds);
                var results = query.List<CertificationCase>();
                foreach (var item in results)
                {
                    // Only the flag on the loaded entities changes; no other field is touched.
                    item.DataHasChanged = false;
                }
                // Flush writes the changed flags through the session before the scope is disposed.
                dataAccess.Session.Flush();
            }
        }
        #endregion

        public void DeleteCertificationCase(int certificationCaseId)
        {
            using (var dataAccess = _dac.Open())
            {
                // Looks up by primary key; a missing id makes the delete a no-op.
                var item =
                    dataAccess.Query<CertificationCase>()
                        .FirstOrDefault(x => x.Id == certificationCaseId);

                if (item != null)
                {
                    dataAccess.Delete<CertificationCase>(item);
                }
            }
        }
    }
}
